/*
 * Applies a new process assignment to a combo. It reads a fixed-length ProcessWrite record from
 * the memory-mapped view named in the message and deserializes it. It then updates the matching
 * BankCombos row's combination, voltage or trim, and inductance or sharparc values. The combo
 * number goes back as newId and the updated row count as recordsAffected.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetProcess : Command
    {
        public SetProcess(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int WELD_COMBO_NUMBER_OFFSET = 4;

        const string UPDATE_SQL = "UPDATE " +
            "   BankCombos " +
            "SET " +
            "   CombinationID = {1}, " +
            "   VoltageOrTrim = {2}, " +
            "   InductOrSharparc = {3} " +
            "WHERE " +
            "   (ComboNumber = {0}) ";

        public override int GetViewNameOffset()
        {
            // Returns 4 + 2 = 6, the byte after the 16-bit combo number.
            return WELD_COMBO_NUMBER_OFFSET + sizeof(Int16);
        }

        public Int16 WeldComboNumber { get { return BitConverter.ToInt16(MessageBytes, WELD_COMBO_NUMBER_OFFSET); } }

        public override ProcessResult Process()
        {
            var results = new ProcessResult();

            // get the pointer to the incoming buffer (already allocated)
            MemoryMappedFile viewFile;
            results.viewNumber = ViewManager.GetView(this.ViewName, out viewFile);

            // read the data into a buffer
            byte[] os = new byte[dao.ProcessWrite.Length];
            // Exactly ProcessWrite.Length bytes are read, which is the size Deserialize expects.
            viewFile.Read(os, 0, os.Length);

            // deserialize
            var entity = dao.ProcessWrite.Deserialize(os);

            string command = string.Empty;
            // The row to update is chosen by the combo number inside the view record, not by
            // WeldComboNumber from the message.
            command = string.Format(UPDATE_SQL,
                   entity.Weld_Combination_Number,
                   entity.Combination_ID,
                   entity.Volts_or_Trim,
                   entity.Inductance_or_Sharparc);
            results.newId = entity.Weld_Combination_Number;

            using (SqlCeCommand sqlCom = new SqlCeCommand(command, DataStore.Connection))
            {
                results.recordsAffected = sqlCom.ExecuteNonQuery();
            }

            return results;
        }
    }
}
