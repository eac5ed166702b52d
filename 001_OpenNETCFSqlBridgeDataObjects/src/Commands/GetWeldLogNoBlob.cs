/*
 * Copies every row of the WeldLog table, with no filter, into a memory-mapped view as fixed
 * 32-byte WeldLogNoBlob records. Process runs the query, obtains the view named in the message,
 * and converts each row's columns into the entity. It then serializes and writes each record,
 * counting rows as it goes. NULL numeric columns become 0, and a NULL time stamp becomes a default
 * SystemTime.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using WinMsg = OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetWeldLogNoBlob : Command
    {
        private const string SQL =
            "SELECT     LogIndex, BankNumber, WeldNumber, [TimeStamp], CommandVorT, CommandSAorI, CommandWFSorAmps, " +
            "           ActualVolts, ActualAmps, ActualWFS " +
            "FROM       WeldLog ";

        public GetWeldLogNoBlob(WinMsg.Message msg) : base(msg.MessageBytes) { }
        /// <summary>
        /// The view name begins at byte 4, because this command reads no parameter from the message
        /// before it.
        /// </summary>
        public override int GetViewNameOffset() { return 4; }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rdr = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile mem;
                // The view is obtained before reading, so an empty table still yields a view
                // number with zero records.
                result.viewNumber = ViewManager.GetView(ViewName, out mem);

                while (rdr.Read())
                {
                    OpenNETCF.SqlBridge.DataObjects.Entities.WeldLogNoBlob wi = new OpenNETCF.SqlBridge.DataObjects.Entities.WeldLogNoBlob();

                    object val;

                    val = rdr["BankNumber"];
                    wi.BankNumber = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["WeldNumber"];
                    // The WeldNumber column fills the WeldFileNumber field.
                    wi.WeldFileNumber = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["TimeStamp"];
                    // A non-null value is cast straight to DateTime, so the column must hold a
                    // date-time value or the cast throws.
                    wi.TimeStamp = (val is DBNull) ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)val);

                    val = rdr["CommandVorT"];
                    wi.CommandVorT = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["CommandSAorI"];
                    wi.CommandSAorI = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["CommandWFSorAmps"];
                    wi.CommandWFSorA = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["ActualVolts"];
                    wi.ActualVolts = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["ActualAmps"];
                    wi.ActualAmps = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    val = rdr["ActualWFS"];
                    wi.ActualWFS = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                    byte[] data = wi.Serialize();
                    // Writes exactly WeldLogNoBlob.Length bytes, which is the full 32-byte record
                    // that Serialize builds.
                    mem.Write(data, 0, OpenNETCF.SqlBridge.DataObjects.Entities.WeldLogNoBlob.Length);

                    result.recordsAffected++;
                }
                rdr.Close();
                return result;
            }
        }
    }
}
