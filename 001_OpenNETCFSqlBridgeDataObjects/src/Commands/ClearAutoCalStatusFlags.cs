/*
 * Resets the four auto-calibration status columns of AutoCalVariables to zero. The message payload
 * is never read and no view is opened, so Process only runs the update and reports the row count.
 */
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class ClearAutoCalStatusFlags : Command
    {
        public ClearAutoCalStatusFlags(Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            return 0;
        }

        /// <summary>
        /// There is no WHERE clause, so every row of the table is reset.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE AutoCalVariables "+
                                  "SET    MinVoltsCalStatus = 0, MaxVoltsCalStatus = 0, MinWFSCalStatus = 0, "+
                                  "MaxWFSCalStatus = 0 ";

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
