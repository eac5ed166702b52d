using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// The write side of GetWeldCableConfig: stores the torch and cable values of the 18-byte
    /// WeldCableConfig record on the rows of its bank. The bank number itself is not changed.
    /// </summary>
    public class SetWeldCableConfigOnly : Command
    {
        /// <summary>
        /// The bank number is 2 bytes at offset 4 (as in GetWeldCableConfig); the update takes
        /// the bank from the view record.
        /// </summary>
        private const int c_bankConfigOffset = 4;

        private const string UPDATE_SQL = @"UPDATE    WeldCableConfig
SET       TorchID = @torchID, TorchResistance = @torchResistance, StudOrSenseLead = @studOrSense,
          PositiveLength = @positiveLength, PositiveSize = @positiveSize,
          NegativeLength = @negativeLength, NegativeSize = @negativeSize,
          SecondaryResistance = @secondaryResistance
WHERE     (BankNumber = @bankNumber)";

        public SetWeldCableConfigOnly(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return c_bankConfigOffset + 2;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mappedFile;
            result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

            byte[] bytes = new byte[WeldCableConfig.Length];
            mappedFile.Read(bytes, 0, bytes.Length);

            WeldCableConfig config = WeldCableConfig.Deserialize(bytes);

            result.newId = config.BankConfIDent;
            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@torchID", (int)config.TorchID);
                cmd.Parameters.AddWithValue("@torchResistance", (int)config.TorchResistance);
                cmd.Parameters.AddWithValue("@studOrSense", (int)config.StudOrSense);
                cmd.Parameters.AddWithValue("@positiveLength", (int)config.PositiveLength);
                cmd.Parameters.AddWithValue("@positiveSize", (int)config.PositiveSize);
                cmd.Parameters.AddWithValue("@negativeLength", (int)config.NegativeLength);
                cmd.Parameters.AddWithValue("@negativeSize", (int)config.NegativeSize);
                cmd.Parameters.AddWithValue("@secondaryResistance", (int)config.SecondaryResistance);
                cmd.Parameters.AddWithValue("@bankNumber", (int)config.BankConfIDent);
                result.recordsAffected = cmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
