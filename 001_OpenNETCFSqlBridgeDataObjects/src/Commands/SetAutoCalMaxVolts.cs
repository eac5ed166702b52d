/*
 * Stores a new maximum-volts calibration point in AutoCalVariables. The value is a 16-bit integer
 * at bytes 4-5 of the message, read in the platform's byte order. Process formats it into the
 * update, which also sets MaxVoltsCalStatus to 1 and clears ManualCalStatus, and then reports the
 * rows changed.
 */
using System;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetAutoCalMaxVolts : Command
    {
        public SetAutoCalMaxVolts(Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            return c_valueOffset + sizeof(Int16);
        }

        public Int16 Value
        {
            get { return BitConverter.ToInt16(MessageBytes, c_valueOffset); }
        }

        const int c_valueOffset = 4;

        /// <summary>
        /// There is no WHERE clause, so every row is updated. A Value of -20 gives MaxVoltsCalPoint
        /// = -20.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE AutoCalVariables "+
                                  "SET    MaxVoltsCalPoint = {0}, "+
                                  "MaxVoltsCalStatus = 1, ManualCalStatus = 0 ";

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // save the data here
            string sql = string.Empty;

            sql = string.Format(UPDATE_SQL, Value);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
