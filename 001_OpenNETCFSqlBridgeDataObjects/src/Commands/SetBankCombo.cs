/*
 * Updates one BankCombos row, selected by two unsigned 16-bit numbers at bytes 4 and 6 of the
 * request. The new values come from a 29-byte SetsBankCombo record read from the request's
 * memory-mapped view. Numeric fields are formatted straight into the SQL text, while the weld tag
 * is passed as a parameter. recordsAffected is the count that ExecuteNonQuery returns, so it is 0
 * when no row has that bank and combo pair.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankCombo : Command 
    {
        /// <summary>
        /// Placeholders {0} and {1} take the bank and combo numbers from the message, and {2}
        /// through {9} take the record's fields in the argument order given below, so reordering
        /// those arguments changes which column receives which value.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE BankCombos " +
			                                "SET    CombinationID = {2}, VoltageOrTrim = {3}, " +
			                                "       InductOrSharparc = {4}, WfsOrCurrent = {5}, " +
			                                "       AlloySelect = {6}, " +
			                                "       RunInWFS = {7}, AdaptiveOnOff = {8}, " +
			                                "       BurnbackTime = {9}, WeldTAG = @WeldTag " +
			                                "WHERE  BankNumber = {0} AND " +
			                                "       ComboNumber = {1}";

        /// <summary>
        /// The bank number is a UInt16 at bytes 4–5, and the combo number is a UInt16 at bytes 6–7.
        /// </summary>
        private const int BANK_NUMBER_OFFSET = 4;
        private const int COMBO_NUMBER_OFFSET = 6;

        public SetBankCombo(Message msg)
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

            // The 29 bytes read here are the whole input to SetsBankCombo.Deserialize, so this
            // size must match that method's layout.
            byte[] msg = new byte[29];

            vw.Read(msg, 0, msg.Length);

            SetsBankCombo setsBankCombo = SetsBankCombo.Deserialize(msg);
            string sql = string.Empty;            
            sql = string.Format(UPDATE_SQL,  
				                this.BankNumber,
				                this.ComboNumber,
				                setsBankCombo.CombinationID,
				                setsBankCombo.VoltageOrTrim,
				                setsBankCombo.InductOrSharparc,
				                setsBankCombo.WfsOrCurrent,
				                setsBankCombo.AlloySelect,
				                setsBankCombo.RuninWFS,
				                setsBankCombo.Adaptive,
				                setsBankCombo.BurnbackTime);
            using (SqlCeCommand command = new SqlCeCommand(sql, DataStore.Connection))
            {
                // A null weld tag is sent as an empty string.
                command.Parameters.AddWithValue("@WeldTag", (object)setsBankCombo.WeldTag ?? string.Empty);
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
