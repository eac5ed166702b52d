/*
 * Copies engine size, feeder type and two serial numbers from a 46-byte I2CInformation record,
 * read from the request's memory-mapped view, into SPIFlashVariables. The UPDATE has no WHERE
 * clause, so every row of that table receives the same values, and recordsAffected is the number
 * of rows in the table. The serial numbers are passed as parameters, while the two numeric fields
 * are formatted into the SQL text.
 */
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetI2CInformation : Command 
    {
        /// <summary>
        /// {0} takes EngineSize and {1} takes FeederType, in the argument order below.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE    SPIFlashVariables " +
			                                "SET       UpgradeSerialNumber = @UpgradeSerialNumber, EngineSize = {0}, FeederType = {1}, " +
			                                "          BaseMachineSerialNumber = @BaseMachineSerialNumber"; 

        public SetI2CInformation(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // This request reads no parameter from its message, so the offset returned is 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile vw;

            result.viewNumber = ViewManager.GetView(ViewName, out vw);

            // These 46 bytes are the whole input to I2CInformation.Deserialize, so this size must
            // match that method's layout.
            byte[] msg = new byte[46];

            vw.Read(msg, 0, msg.Length);

            I2CInformation i2cInformation = I2CInformation.Deserialize(msg);
            string sql = string.Empty;            
            sql = string.Format(UPDATE_SQL,
				                i2cInformation.EngineSize,
                                i2cInformation.FeederType);
            using (SqlCeCommand command = new SqlCeCommand(sql, DataStore.Connection))
            {
                // A null serial number is stored as an empty string; the same rule applies to both
                // parameters.
                command.Parameters.AddWithValue("@UpgradeSerialNumber", (object)i2cInformation.UpgradeSerialNumber ?? string.Empty);
                command.Parameters.AddWithValue("@BaseMachineSerialNumber", (object)i2cInformation.BaseMachineSerialNumber ?? string.Empty);
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
