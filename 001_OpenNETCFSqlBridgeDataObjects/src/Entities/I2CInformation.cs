/*
 * Converts engine, feeder and serial-number data to and from a fixed 46-byte layout. EngineSize is
 * at 0 and FeederType at 2, two zero bytes follow at 4, then two 20-byte ASCII slots at 6 and 26
 * hold the upgrade and base-machine serial numbers. Serialize copies at most 11 bytes of each
 * string and leaves the rest of the slot zero; Deserialize reads the first 10 bytes of each slot.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [CLSCompliant(false)]
    public class I2CInformation : IEntity
    {
        /// <summary>SQL Server Length of this type</summary>
        public const int Length = 46;

        public ushort EngineSize;

        public ushort FeederType;

        public string UpgradeSerialNumber;

        public string BaseMachineSerialNumber;
		
        public byte[] Serialize()
        {
            int offset = 0;
            byte[] bytes = new byte[Length];

            
            Buffer.BlockCopy(BitConverter.GetBytes(this.EngineSize), 0, bytes, offset, 2);
            offset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.FeederType), 0, bytes, offset, 2);
            offset += 2;

            offset += 2;
            // GetBytes throws ArgumentNullException if the serial number is null, and characters
            // outside ASCII become '?'.
            byte[] buffer = ASCIIEncoding.ASCII.GetBytes(this.UpgradeSerialNumber);

            Buffer.BlockCopy(buffer, 0, bytes, offset, ((buffer.Length <= 11) ? buffer.Length : 11));
            offset += 20;

            buffer = ASCIIEncoding.ASCII.GetBytes(this.BaseMachineSerialNumber);
            Buffer.BlockCopy(buffer, 0, bytes, offset, (buffer.Length <= 11 ? buffer.Length : 11));
            offset += 0x14;

            return bytes;
        }

        public static I2CInformation Deserialize(byte[] data)
        {            
            I2CInformation result = new I2CInformation();
            int position = 0;

            result.EngineSize = BitConverter.ToUInt16(data, position); position += 2;
            result.FeederType = BitConverter.ToUInt16(data, position); position += 2;
            position += 2;
            // Exactly 10 characters are read, so a shorter serial comes back padded with NUL
            // characters from the zero fill.
            result.UpgradeSerialNumber = ASCIIEncoding.ASCII.GetString(data, position, 10); position += 20;
            data[45] = 0;
            result.BaseMachineSerialNumber = ASCIIEncoding.ASCII.GetString(data, position, 10); position += 0x14;

            return result;
        }
    }
}
