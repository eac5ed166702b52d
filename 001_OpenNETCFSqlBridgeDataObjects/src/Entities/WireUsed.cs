using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 8-byte record: long-term then short-term wire used, in inches, as two UInt32 values.
    /// </summary>
    [CLSCompliant(false)]
    public class WireUsed : IEntity
    {
        public const int Length = 8;

        public UInt32 WireUsedInchesLT;
        public UInt32 WireUsedInchesST;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(WireUsedInchesLT), 0, data, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(WireUsedInchesST), 0, data, offset, 4);

            return data;
        }

        /// <summary>
        /// Mirrors Serialize; data must hold at least 8 bytes.
        /// </summary>
        public static WireUsed Deserialize(byte[] data)
        {
            WireUsed item = new WireUsed();
            int offset = 0;

            item.WireUsedInchesLT = BitConverter.ToUInt32(data, offset);
            offset += 4;
            item.WireUsedInchesST = BitConverter.ToUInt32(data, offset);

            return item;
        }
    }
}
