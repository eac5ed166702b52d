/*
 * Applies one enable value to the FileEnable column of WeldList rows for bank 1, skipping the two
 * weld numbers named as the active and dual non-active weld files. The request arrives as an
 * 8-byte block read from a memory-mapped view whose name starts at message byte 6.
 * DualAllEnables.Deserialize turns that block into the values placed in the UPDATE, and the number
 * of updated rows is returned.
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
    /// Set the enables array to the database
    /// </summary>
    public class SetDualAllEnables : Command
    {
        private const int BANK_NUMBER_ID_OFFSET = 4;
        /// <summary>
        /// Placeholders {1}, {2} and {3} come from the deserialized block. For example,
        /// ActiveWeldFile 3, DualNonActiveWeldFile 5 and Enables 1 set FileEnable to 1 on every
        /// bank-1 row except welds 3 and 5.
        /// </summary>
        private const string UPDATE_SQL = @"UPDATE    WeldList SET       FileEnable = {3} WHERE     ([Bank Number ID] = 1)AND       (Weld_Number <> {1})AND       (Weld_Number <> {2})";


        public SetDualAllEnables(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Gets the view name offset.
        /// </summary>
        /// <returns></returns>
        public override int GetViewNameOffset()
        {
            // The view name starts at byte 6, after the two-byte value read at byte 4.
            return 6;
        }


        private short BankNumberID
        {
            get
            {
                return BitConverter.ToInt16(this.MessageBytes, BANK_NUMBER_ID_OFFSET);
            }
        }


        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();

            MemoryMappedFile mmf;
            res.viewNumber = OpenNETCF.SqlBridge.DataObjects.ViewManager.GetView(this.ViewName, out mmf);

            byte[] buffer = new byte[8];
            // Exactly 8 bytes are read from the view; the requester must already have written the
            // serialized block there.
            mmf.Read(buffer, 0, buffer.Length);

            DualAllEnables allen = DualAllEnables.Deserialize(buffer);
            string sql = string.Empty;
            sql = string.Format(UPDATE_SQL, allen.BankNumberID, allen.ActiveWeldFile, allen.DualNonActiveWeldFile, allen.Enables);

            
            // The bank number from the block is returned in newId.
            res.newId = allen.BankNumberID;

            using (SqlCeCommand command = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                res.recordsAffected = command.ExecuteNonQuery();
            }
            return res;
        }
    }
}
