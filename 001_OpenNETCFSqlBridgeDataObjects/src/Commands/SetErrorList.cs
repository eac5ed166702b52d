/*
 * Inserts one row into ErrorList from a 102-byte block that the requester leaves in a
 * memory-mapped view; the view's name starts at message byte 4. ErrorList.Deserialize splits the
 * block into an error ID and a blob string. The ID is placed straight into the SQL text, the blob
 * is passed as the @errorBlob parameter, and the inserted row count is returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlClient;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Inserts an error entry into the error list
    /// </summary>
    internal class SetErrorList : Command
    {
        private const string INSERT_SQL = "INSERT INTO ErrorList ([Error ID], [Error Blob]) VALUES      ({0}, @errorBlob)";

        public SetErrorList(OpenNETCF.WindowsCE.Messaging.Message msg)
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

            // Exactly 102 bytes are read, whatever the view holds beyond them.
            byte[] buffer = new byte[102];
            mmf.Read(buffer, 0, buffer.Length);

            ErrorList list = ErrorList.Deserialize(buffer);
            string sql = string.Empty;
            sql = string.Format(INSERT_SQL, list.ErrorID);

            using (SqlCeCommand command = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                // NUL characters at both ends are stripped so that padding from the fixed-size
                // block is not stored; for example, "abc\0\0\0" is saved as "abc".
                command.Parameters.Add(new SqlCeParameter("@errorBlob", list.ErrorBlob.Trim( new char[] {(char) 0})));
                res.recordsAffected = command.ExecuteNonQuery();
            }
            return res;
        }
    }
}
