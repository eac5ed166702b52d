/*
 * Stores one bank activity log record that is passed in through a memory-mapped view. Process
 * reads 78 bytes from the view named in the message and deserializes them into a BankAdmLog. It
 * then checks the 16-byte SystemTime at byte 4 of the message. If those bytes equal
 * SystemTime.Empty, it builds an INSERT with the entity's values; otherwise it builds an UPDATE of
 * the row whose [Time Stamp] matches the entity's own time stamp. All dates are formatted as
 * "yyyy-MM-dd HH:mm:ss", and the row count from ExecuteNonQuery is returned.
 */
using System;

using System.Data.Common;
using System.Data.SqlServerCe;
using OpenNETCF.Win32;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// The class has no access modifier, so it is internal to this assembly.
    /// </summary>
    class SetBankAdmLog : Command
    {
		/// <summary>
		/// Placeholder {11} is the time stamp used in the WHERE clause, and {0}–{10} are the new
		/// values. Their order must match the argument order in Process.
		/// </summary>
		private const string UPDATE_SQL = @"UPDATE [BankADM] SET
                   [Time Ended] = '{0}',
                   [Bank Number ID] = {1},
                   [Weld Time] = {2},
                   [Wire Used] = {3},
                   [Idle Time] = {4},
                   Utilization = {5},
                   Welds = {6},
                   Parts = {7},
                   WeldsPerPart = {8},
                   ErrorTime = '{9}',
                   NumErrors = {10}
            WHERE  [Time Stamp] = '{11}'";

		/// <summary>
		/// Placeholders {0}, {1} and {10} are quoted dates, and the others are inserted as bare
		/// numbers.
		/// </summary>
		private const string INSERT_SQL = @"INSERT INTO [BankADM] ([Time Stamp], [Time Ended], [Bank Number ID], [Weld Time],
                             [Wire Used], [Idle Time], Utilization, Welds, Parts, WeldsPerPart, ErrorTime, NumErrors)
            VALUES     ('{0}', '{1}', {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9},'{10}', {11})";

        /// <summary>
        /// A 16-byte SystemTime starts at byte 4 of MessageBytes.
        /// </summary>
        private const int c_timeStampOffset = 4;
        public SetBankAdmLog(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            // Byte 20 comes right after the 16-byte SystemTime that starts at offset 4 (4 + 16).
            return 20;
        }

		#region properties

		private SystemTime TimeStamp
		{
			get
			{
				// A new SystemTime is built from the message bytes on every access.
				return new SystemTime(this.MessageBytes, c_timeStampOffset);
			}
		}
		#endregion
		#region Overrides

		public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // get the view

            OpenNETCF.IO.MemoryMappedFile view;
            // The same view supplies the serialized BankAdmLog that is read below.
            result.viewNumber = ViewManager.GetView(base.ViewName, out view);

            // get the serialized entity size
            byte[] data = new byte[78];

            // read it from the view
            view.Read(data, 0, data.Length);


            // create the entity
            BankAdmLog pqentity = BankAdmLog.Deserialize(data);

            string sql = string.Empty;
            // The message and empty time stamps are compared byte by byte; an exact match chooses
            // INSERT and any other value chooses UPDATE.
            if (System.Linq.Enumerable.SequenceEqual(this.TimeStamp.ToByteArray(), SystemTime.Empty.ToByteArray()))
            {
                //insert new log entry
                sql = String.Format(INSERT_SQL,
                    pqentity.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    pqentity.TimeEnded.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    pqentity.BankID,
                    pqentity.WeldTime,
                    pqentity.WireUsed,
                    pqentity.IdleTime,
                    pqentity.Utilization,
                    pqentity.Welds,
                    pqentity.Parts,
                    pqentity.WeldsPerPart,
                    pqentity.ErrorTime.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    pqentity.NumErrors);
            }
            else
            {
                //update the log
                sql = String.Format(UPDATE_SQL,
					pqentity.TimeEnded.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    pqentity.BankID,
                    pqentity.WeldTime,
                    pqentity.WireUsed,
                    pqentity.IdleTime,
                    pqentity.Utilization,
                    pqentity.Welds,
                    pqentity.Parts,
                    pqentity.WeldsPerPart,
                    pqentity.ErrorTime.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                    pqentity.NumErrors,
					pqentity.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
            }

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // An INSERT normally reports 1, and an UPDATE reports 0 when no row has the
                // entity's time stamp.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
        #endregion

    }
}
