/*
 * Stores a password compare status in WebPageAuthentication. It reads a 2-byte block from the
 * memory-mapped view whose name starts at message byte 4, deserializes it into a PasswordPassFail,
 * and writes its status into the CompareStatus column.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlClient;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the password compare status
    /// </summary>
    public class SetPasswordPassFail : Command
    {
        /// <summary>
        /// With no WHERE clause, the UPDATE sets CompareStatus on every row of the table, so
        /// recordsAffected equals the table's row count.
        /// </summary>
        private const string UPDATE_SQL = @"UPDATE       WebPageAuthentication SET          CompareStatus = {0} ";

        public SetPasswordPassFail(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Gets the view name offset.
        /// </summary>
        /// <returns></returns>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();

            MemoryMappedFile mmf;
            res.viewNumber = OpenNETCF.SqlBridge.DataObjects.ViewManager.GetView(this.ViewName, out mmf);

            // Only the two bytes of the serialized status are read.
            byte[] buffer = new byte[2];
            mmf.Read(buffer, 0, buffer.Length);

            PasswordPassFail ppf = PasswordPassFail.Deserialize(buffer);
            string sql = string.Empty;
            sql = string.Format(UPDATE_SQL, ppf.status);

            using (SqlCeCommand command = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                // A result of zero means the table had no rows to update.
                res.recordsAffected = command.ExecuteNonQuery();
            }
            return res;
        }
    }
}
