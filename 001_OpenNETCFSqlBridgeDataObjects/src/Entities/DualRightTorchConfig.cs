/*
 * Converts a torch configuration to and from a 6-byte record. The record holds three 16-bit
 * unsigned values, bank number, torch id and torch resistance, at offsets 0, 2 and 4 in the
 * machine's byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Marked not CLS-compliant because its public fields are UInt16.
    /// </summary>
    [CLSCompliant(false)]
    public class DualRightTorchConfig : IEntity
    {
        public const int Length = 6;

        public UInt16 BankNumber;
        public UInt16 TorchID;
        public UInt16 TorchResistance;

        public byte[] Serialize()
        {
            int offset = 0;
            byte[] bytes = new byte[6];

            Buffer.BlockCopy(BitConverter.GetBytes(BankNumber), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TorchID), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TorchResistance), 0, bytes, offset, 2);

            return bytes;
        }

        /// <summary>
        /// Reads the same layout Serialize writes. The data must hold at least 6 bytes or
        /// BitConverter throws.
        /// </summary>
        public static DualRightTorchConfig Deserialize(byte[] data)
        {
            DualRightTorchConfig info = new DualRightTorchConfig();

            int offset = 0;

            info.BankNumber = BitConverter.ToUInt16(data, offset); offset += 2;
            info.TorchID = BitConverter.ToUInt16(data, offset); offset += 2;
            info.TorchResistance = BitConverter.ToUInt16(data, offset);

            return info;
        }
    }
}
