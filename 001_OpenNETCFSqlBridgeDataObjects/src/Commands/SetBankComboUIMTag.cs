/*
 * Updates the tag and alloy selection of one bank/combination row from data passed in a
 * memory-mapped view. Process reads 16 bytes from the view named in the message and deserializes
 * them into a BankComboUIMTag. It then formats the entity's bank, combo and alloy values into the
 * UPDATE. The tag text is passed as the @WeldTAG parameter. The result holds the bank id as newId
 * and the number of rows updated.
 */
using System;
using System.Data.Common;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankComboUIMTag : Command
    {
        /// <summary>
        /// Format arguments go {0} bank, {1} combo, {2} alloy, in the order Process passes them;
        /// the tag is bound separately as a parameter.
        /// </summary>
        private const string UPDATE_SQL = @"UPDATE    BankCombos
SET       WeldTAG = @WeldTAG , AlloySelect = {2} WHERE     (ComboNumber = {1}) AND
       (BankNumber = {0})";

        /// <summary>
        /// The two Int16 message fields take bytes 4–5 and 6–7.
        /// </summary>
        private const int BANK_OFFSET = 4;
        private const int COMBO_OFFSET = 6;

        public SetBankComboUIMTag(Message msg)
            : base(msg.MessageBytes)
        { 
        }

        public override int GetViewNameOffset()
        {
            // Byte 8 is the first byte after the two-byte combo field at offset 6.
            return COMBO_OFFSET + 2;
        }

        #region properties

        private short BankID
        {
            get
            {
                return BitConverter.ToInt16(MessageBytes, BANK_OFFSET);
            }
        }

        private short ComboID
        {
            get
            {
                return BitConverter.ToInt16(MessageBytes, COMBO_OFFSET);
            }
        }
        #endregion
        #region Overrides

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // get the view

            OpenNETCF.IO.MemoryMappedFile view;
            // The view is read only once, for a single fixed-size entity.
            result.viewNumber = ViewManager.GetView(ViewName, out view);

            // get the serialized entity size
            byte[] data = new byte[16];

            // read it from the view
            view.Read(data, 0, data.Length);

            // create the entity
            BankComboUIMTag entity = BankComboUIMTag.Deserialize(data);


            string sql = string.Empty;

            sql = string.Format(UPDATE_SQL,
                entity.BankID,
                entity.ComboID,
                entity.AlloyIndex);

            // newId carries the bank number taken from the deserialized entity.
            result.newId = entity.BankID;

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // Trim('\0') removes NUL padding from both ends, so only the tag text is stored.
                cmd.Parameters.AddWithValue("@WeldTAG", entity.UIMInfoName.Trim('\0'));
                // When no BankCombos row matches the bank and combo, ExecuteNonQuery returns 0.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }

        #endregion
    }
}
