/*
 * Clears the Selected flag on each WiFiEncryption row whose Index differs from the UInt16
 * encryption number at message offset 4, and returns the count of rows changed. Before the update
 * runs, a 2-byte Encryption record is read from the memory-mapped view and deserialized.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetEncryption : Command
    {
        #region SQL
        private const string UPDATE_SQL = "" +
"UPDATE " +
"   WiFiEncryption " +
"SET " +
"   Selected = 0 " +
"WHERE " +
"   ([Index] <> {0}) ";
        #endregion

        public SetEncryption(Message msg)
            : base(msg.MessageBytes)
        { }

        const int ENCRYPTION_NUMBER_OFFSET = 4;

        public override int GetViewNameOffset()
        {
            // 6 follows the 2-byte UInt16 at offset 4.
            return 6;
        }

        private UInt16 EncryptionNumber
        {
            get { return BitConverter.ToUInt16(MessageBytes, ENCRYPTION_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            MemoryMappedFile map;
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            byte[] data = new byte[2];
            map.Read(data, 0, data.Length);

            Encryption en = Encryption.Deserialize(data);

            string sqlString = string.Empty;
            // For encryption number 3, the statement sets Selected = 0 on every row whose Index is
            // not 3 and leaves row 3 as it was.
            sqlString = string.Format(UPDATE_SQL, this.EncryptionNumber, en.selected);

            using (SqlCeCommand cmd = new SqlCeCommand(sqlString, DataStore.Connection))
            {
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
