/*
 * Marks one WiFiEncryption row as selected, after reading a 2-byte Encryption record from the
 * memory-mapped view named by the message. The row is chosen by the index carried in the message
 * bytes. recordsAffected is the number of rows whose Index matched, and 0 when none has that
 * index.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to mark a WiFi encryption entry as selected.
    /// </summary>
    public class SetEncryptionSet : Command
    {
        /// <summary>
        /// The index occupies message bytes 4 and 5, and GetViewNameOffset returns 6, the first
        /// byte after it.
        /// </summary>
        const int ENCRYPTION_NUMBER_OFFSET = 4;

        /// <summary>
        /// Only matching rows are changed; every other row keeps whatever Selected value it already
        /// has.
        /// </summary>
        const string UPDATE_SQL = @"UPDATE    WiFiEncryption SET       Selected = 1 WHERE     ([Index] = {0}) ";

        public SetEncryptionSet(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private ushort EncryptionNumber
        {
            get { return BitConverter.ToUInt16(MessageBytes, ENCRYPTION_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // Deserialize the command
            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // read the 2 byte encryption record
            byte[] buffer = new byte[2];
            file.Read(buffer, 0, buffer.Length);

            Encryption encryption = Encryption.Deserialize(buffer);

            string strSQL = string.Empty;
            strSQL = string.Format(UPDATE_SQL, EncryptionNumber, encryption.selected);

            // Use the data store to do the update
            using (SqlCeCommand updateCmd = new SqlCeCommand(strSQL, DataStore.Connection))
            {
                result.recordsAffected = updateCmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
