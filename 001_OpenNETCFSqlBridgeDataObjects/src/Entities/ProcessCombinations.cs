using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 14-byte record of one process combination: process, wire type, wire alloy, wire
    /// size, gas, combo ID and reference number, seven Int16 values in that order.
    /// </summary>
    public class ProcessCombinations : IEntity
    {
        public const int Length = 14;

        public short ProcessID;
        public short WireTypeID;
        public short WireAlloyID;
        public short WireSizeID;
        public short GasID;
        public short ComboID;
        public short ReferenceNumber;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ProcessID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireTypeID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireAlloyID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireSizeID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(GasID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ReferenceNumber), 0, data, offset, 2);

            return data;
        }
    }
}
