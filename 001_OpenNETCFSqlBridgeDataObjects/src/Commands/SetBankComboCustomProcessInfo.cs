/*
 * Reads a 16-byte BankComboCustomProcessInfo record from the memory-mapped view named by the
 * message. The BankCombos row matching its bank and combo numbers gets a new weld tag and
 * combination ID. The bank ID is returned as newId and the updated row count as recordsAffected.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to set the weld tag and combination for a bank combo.
    /// </summary>
    public class SetBankComboCustomProcessInfo : Command
    {
        const int BANK_OFFSET = 4;
        const int COMBO_OFFSET = 6;

        const string UPDATE_SQL = @"UPDATE    BankCombos SET       WeldTAG = @weldTag, CombinationID = {2} WHERE     (ComboNumber = {1}) AND       (BankNumber = {0})";

        #region constructors
        /// <summary>
        /// Constructs a new SetBankComboCustomProcessInfo object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public SetBankComboCustomProcessInfo(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private short BankID
        {
            get { return BitConverter.ToInt16(MessageBytes, BANK_OFFSET); }
        }
        private short ComboNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, COMBO_OFFSET); }
        }


        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // Deserialize the command
            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // Layout: bank at bytes 0-1, combo at 2-3, combination ID at 4-7, and UTF-16 name at
            // 8-15. The weld tag therefore holds at most four characters.
            byte[] buffer = new byte[16];
            file.Read(buffer, 0, buffer.Length);

            BankComboCustomProcessInfo info = BankComboCustomProcessInfo.Deserialize(buffer);

            string strSQL = string.Empty;
            strSQL = string.Format(UPDATE_SQL, info.BankID, info.ComboNumber, info.ComboID);

            result.newId = info.BankID;
            // Use the data store to do the update
            using (SqlCeCommand updateCmd = new SqlCeCommand(strSQL, DataStore.Connection))
            {
                // The name is always decoded from eight bytes, so a shorter tag arrives padded
                // with NULs; trimming turns "AB\0\0" into "AB".
                updateCmd.Parameters.AddWithValue("@weldTag", info.UIMInfoName.Trim('\0'));
                result.recordsAffected = updateCmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
