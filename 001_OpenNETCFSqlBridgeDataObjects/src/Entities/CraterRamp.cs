using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 12-byte crater-ramp record, as StartRamp: SeqStateID at 0, Timeout at 2, then the four enables (Smart, TBD,
    /// Simple, Manual) from 4 to 11.
    /// </summary>
    internal class CraterRamp : IEntity
    {
        public const int Length = 12;

        public short SeqStateID;
        public short Timeout;
        public short[] Enables = new short[4];

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, data, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, 2, 2);
            Buffer.BlockCopy(Enables, 0, data, 4, 8);
            return data;
        }

        public static CraterRamp Deserialize(byte[] data)
        {
            CraterRamp entity = new CraterRamp();
            entity.SeqStateID = BitConverter.ToInt16(data, 0);
            entity.Timeout = BitConverter.ToInt16(data, 2);
            // BlockCopy counts bytes: 8 bytes fill the four shorts.
            Buffer.BlockCopy(data, 4, entity.Enables, 0, 8);
            return entity;
        }
    }
}
