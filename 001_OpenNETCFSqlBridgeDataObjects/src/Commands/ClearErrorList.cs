/*
 * Deletes every row of the ErrorList table through the shared DataStore connection and reports how
 * many rows were removed in the returned ProcessResult.
 */
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class ClearErrorList : Command
    {
        #region SQL

        private const string SQL = "DELETE FROM ErrorList";
        
        #endregion

        public ClearErrorList(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>
        /// No field is read from the message bytes here, so the offset reported is 0.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 0;
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            
            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // ExecuteNonQuery returns the count of deleted rows, which is 0 when the table is
                // already empty.
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
