using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 8-byte record of one catalogue line: process and wire type bytes, the alloy index
    /// (ushort), wire size and gas bytes, then the program number (ushort).
    /// </summary>
    public class LargeFile : IEntity
    {
        public const int Length = 8;

        public byte Process;
        public byte WireType;
        public ushort WireAlloy;
        public byte WireSize;
        public byte Gas;
        public ushort ProgramNumber;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            data[offset++] = Process;
            data[offset++] = WireType;
            Buffer.BlockCopy(BitConverter.GetBytes(WireAlloy), 0, data, offset, 2);
            offset += 2;
            data[offset++] = WireSize;
            data[offset++] = Gas;
            Buffer.BlockCopy(BitConverter.GetBytes(ProgramNumber), 0, data, offset, 2);

            return data;
        }
    }
}
