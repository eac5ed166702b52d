/*
 * Appends one error record to ErrorLog and then trims the table. The record is read as a fixed
 * 544-byte block from the command's memory-mapped view, deserialized into an ErrorLog entity and
 * inserted. Rows whose LogIndex is more than 100 below the highest index are then deleted. Process
 * returns the view number and the insert's row count; the delete's count is not reported.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class SetErrorLog : Command
    {
        private const string INSERT_SQL =
@"INSERT INTO ErrorLog ([Time Stamp], [Bank Number], [Weld File Number], [Sequence State], 
            [Error Type], [Error Blob]) 
VALUES      (@timeStamp, @bankNumber, @weldFileNumber, @sequenceState, @errorType, @errorBlob)";

        public SetErrorLog(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();
            MemoryMappedFile viewObject;
            returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);

            // Exactly 544 bytes are read, so whatever fills the view must provide a complete
            // serialized ErrorLog of that size.
            var data = new byte[544];
            viewObject.Read(data, 0, data.Length);
            var entity = OpenNETCF.SqlBridge.DataObjects.Entities.ErrorLog.Deserialize(data);


            string sql = string.Empty;

            sql = INSERT_SQL;

            // insert the record
            using (var cmd = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                // The timestamp is stored as text in the fixed "yyyy-MM-dd HH:mm:ss" form, 24-hour
                // clock, which sorts in time order.
                cmd.Parameters.AddWithValue("@timeStamp", entity.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@bankNumber", entity.BankNumber);
                cmd.Parameters.AddWithValue("@weldFileNumber", entity.WeldFileNumber);
                cmd.Parameters.AddWithValue("@sequenceState", entity.SequenceState);
                cmd.Parameters.AddWithValue("@errorType", entity.ErrorType);
                // NUL padding from the fixed-width blob is removed from both ends before storing.
                cmd.Parameters.AddWithValue("@errorBlob", entity.ErrorBlob.Trim(new char[] { '\0' }));
                returnValue.recordsAffected = cmd.ExecuteNonQuery();
            }
            int count = 0;
            // get the Max LogIndex
            using (var cmd = new SqlCeCommand("SELECT MAX(LogIndex) FROM ErrorLog", DataStore.Connection))
            {
                // This runs after the insert, so the table holds at least the new row when MAX is
                // taken.
                count = Convert.ToInt32(cmd.ExecuteScalar());
            }


            // Example: with a highest LogIndex of 130, count becomes 30 and rows with LogIndex ≤
            // 30 are deleted, leaving 31–130. At 100 or below nothing is deleted. The cut is by
            // index value, so exactly 100 rows remain only when the indexes are contiguous.
            if (count > 100)
            {
                // delete all but the last 100
                count -= 100;

                using (var cmd = new SqlCeCommand(
                    "DELETE FROM ErrorLog WHERE LogIndex <= @maxIndex", DataStore.Connection))
                {
                    cmd.Parameters.AddWithValue("@maxIndex", count);
                    int ret = cmd.ExecuteNonQuery();
                }
            }


            return returnValue;
        }
    }
}
