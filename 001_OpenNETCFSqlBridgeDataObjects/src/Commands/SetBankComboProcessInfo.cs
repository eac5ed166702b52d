/*
 * Updates one BankCombos row from a 24-byte BankComboProcessInfo record read out of a
 * memory-mapped view. The numeric fields are formatted into the UPDATE text. The WeldTAG name is
 * passed as the @WeldTAG parameter once its NUL padding is trimmed. The row is chosen by the bank
 * and combo numbers carried inside the record.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Runtime.InteropServices;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankComboProcessInfo : Command
    {
        #region SQL
        /// <summary>
        /// The placeholders follow the argument order of the Format call: {0} bank, {1} combo
        /// number, {2} combination ID, {3} volts or trim, {4} inductance or sharparc and {5} alloy
        /// index.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE " +
    "    BankCombos " +
"SET " +
"    WeldTAG = @WeldTAG, " +
"    AlloySelect = {5}, " +
"    CombinationID = {2}, " +
"    VoltageOrTrim = {3}, " +
"    InductOrSharparc = {4} " +
"WHERE " +
"    (ComboNumber = {1}) AND " +
"    (BankNumber = {0})";
        #endregion

        public SetBankComboProcessInfo(Message msg)
            : base(msg.MessageBytes)
        { }

        const int BANK_OFFSET = 4;
        const int COMBO_OFFSET = 6;

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private Int16 BankID
        {
            get { return BitConverter.ToInt16(MessageBytes, BANK_OFFSET); }
        }

        private Int16 ComboNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, COMBO_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            MemoryMappedFile map;
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            // Exactly 24 bytes are read, and that buffer is what BankComboProcessInfo.Deserialize
            // receives.
            byte[] data = new byte[24];
            map.Read(data, 0, data.Length);

            BankComboProcessInfo bcpi = BankComboProcessInfo.Deserialize(data);

            string sqlString = string.Empty;
            sqlString = string.Format(UPDATE_SQL,
                bcpi.BankID, bcpi.ComboNumber, bcpi.ComboID, bcpi.Volts_or_Trim, bcpi.Inductance_or_Sharparc, bcpi.AlloyIndex);

            // newId reports the bank number taken from the record.
            pr.newId = bcpi.BankID;

            using (SqlCeCommand cmd = new SqlCeCommand(sqlString, DataStore.Connection))
            {
                // Trim('\0') removes NUL characters from both ends, so "MIG1\0\0\0" is stored as
                // "MIG1".
                cmd.Parameters.AddWithValue("@WeldTAG", bcpi.UIMInfoName.Trim('\0'));
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }
            return pr;
        }

        internal static class NativeMethods
        {
            [DllImport("coredll.dll", EntryPoint = "NKDbgPrintfW")]
            public static extern void DebugMsg(string message);
        }
    }
}
