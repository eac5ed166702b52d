/*
 * Sets the AlloySelect column of one BankCombos row. The row is chosen by unsigned 16-bit bank and
 * combo numbers at bytes 4 and 6 of the request, and the new alloy value comes from a 2-byte
 * BankComboAlloy record read from the request's memory-mapped view. recordsAffected is the number
 * of rows updated, which is 0 when the pair does not exist.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankComboAlloy : Command 
    {
        /// <summary>
        /// {0} and {1} come from the message and {2} comes from the view record; for example, bank
        /// 1, combo 3 and alloy 2 produce SET AlloySelect = 2 WHERE BankNumber = 1 AND ComboNumber
        /// = 3.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE   BankCombos " +
			                                "SET      AlloySelect = {2} " +
			                                "WHERE BankNumber = {0} AND ComboNumber = {1}";

        /// <summary>
        /// The bank number is a UInt16 at bytes 4–5, and the combo number is a UInt16 at bytes 6–7.
        /// </summary>
        private const int BANK_NUMBER_OFFSET = 4;
        private const int COMBO_NUMBER_OFFSET = 6;

        public SetBankComboAlloy(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Offset 8 is the first byte after the two 2-byte numbers.
            return 8;
        }
        
        private UInt16 BankNumber
        {
            get
            {
                return BitConverter.ToUInt16(this.MessageBytes, BANK_NUMBER_OFFSET);
            }
        }

        private UInt16 ComboNumber
        {
            get
            {
                return BitConverter.ToUInt16(this.MessageBytes, COMBO_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile vw;

            result.viewNumber = ViewManager.GetView(ViewName, out vw);

            // These 2 bytes are the only input given to BankComboAlloy.Deserialize.
            byte[] msg = new byte[2];

            vw.Read(msg, 0, msg.Length);

            BankComboAlloy bankComboAlloy = BankComboAlloy.Deserialize(msg);
            string sql = string.Empty;            
            sql = string.Format(UPDATE_SQL,  this.BankNumber, this.ComboNumber, bankComboAlloy.AlloySelect);
            using (SqlCeCommand command = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
