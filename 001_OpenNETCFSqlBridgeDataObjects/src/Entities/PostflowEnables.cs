using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Ten-byte record of the post-flow state: the sequence id followed by four enable flags,
    /// each a little-endian short.
    /// </summary>
    public class PostflowEnables : IEntity
    {
        /// <summary>Serialized Length of this type</summary>
        public const int Length = 10;

        public short SequenceID;
        public short SmartEnable;
        public short TBDEnable;
        public short SimpleEnable;
        public short ManualEnable;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];

            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SequenceID), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SmartEnable), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TBDEnable), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SimpleEnable), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ManualEnable), 0, bytes, offset, 2); offset += 2;

            return bytes;
        }
    }
}
