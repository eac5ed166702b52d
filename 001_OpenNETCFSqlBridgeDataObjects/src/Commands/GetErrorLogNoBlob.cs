using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to return the errorlog records without their blob data.
    /// </summary>
    public class GetErrorLogNoBlob : Command
    {
        /// <summary>
        /// Rows come newest first, so the first record in the view is the latest error.
        /// </summary>
        const string SQL = @"SELECT     [Time Stamp], [Bank Number], [Weld File Number], [Sequence State], [Error Type]FROM       ErrorLog ORDER BY   [Time Stamp] DESC";

        #region constructors
        /// <summary>
        /// Constructs a new GetErrorLogNoBlob object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public GetErrorLogNoBlob(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset()
        {
            // The view name starts at byte 8 of the message.
            return 8;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            ErrorLogNoBlob errorLog;
            String sql = String.Format(SQL);
            // get datetime for the time stamp, bankid, and sequence state

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                result.viewNumber = ViewManager.GetView(ViewName, out file);

                // Records are written back to back in timestamp order; an empty log writes nothing
                // and leaves recordsAffected at 0.
                while(rs.Read())
                {
                    errorLog = new ErrorLogNoBlob();
                    object data;
                    // timeStamp
                    data = rs["Time Stamp"];
                    // A NULL timestamp becomes a default SystemTime; the cast requires the column
                    // to hold a DateTime.
                    errorLog.TimeStamp = (data is DBNull) ? new OpenNETCF.Win32.SystemTime() : 
                        OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)data);

                    // BankNumber
                    data = rs["Bank Number"];
                    // NULL numeric columns become 0; values outside the Int16 range throw
                    // OverflowException.
                    errorLog.BankNumber = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // WeldFileNumber
                    data = rs["Weld File Number"];
                    errorLog.WeldFileNumber = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // SequenceState
                    data = rs["Sequence State"];
                    errorLog.SequenceState = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // ErrorType
                    data = rs["Error Type"];
                    errorLog.ErrorType = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // Serialize data object to the view
                    byte[] buffer;
                    buffer = errorLog.Serialize();
                    file.Write(buffer, 0, buffer.Length);

                    // NOTE: This needs to reflect only one command since the caller will increment
                    result.recordsAffected++;
                }

                rs.Close();
            }

            return result;
        }
    }
}
