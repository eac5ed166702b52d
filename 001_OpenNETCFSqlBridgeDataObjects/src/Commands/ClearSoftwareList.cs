/*
 * Deletes every row of the SoftwareVersions table through the shared DataStore connection and
 * reports how many rows were removed in the returned ProcessResult.
 */
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class ClearSoftwareList : Command
    {

        #region SQL
        private const string SQL = "DELETE FROM SoftwareVersions";
        #endregion

        public ClearSoftwareList(Message msg)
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

            using (System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(SQL, DataStore.Connection))
            {
                // ExecuteNonQuery returns the count of deleted rows, which is 0 when the table is
                // already empty.
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
