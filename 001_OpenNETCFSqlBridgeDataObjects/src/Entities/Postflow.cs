using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 12-byte post-flow record, as StartRamp: Seq_State_ID at 0, Timeout at 2, then the four enables (Smart, TBD,
    /// Simple, Manual) from 4 to 11.
    /// </summary>
    internal class Postflow : IEntity
    {
        public const int Length = 12;

        public short Seq_State_ID;
        public short Timeout;
        public short[] Enables = new short[4];

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(Seq_State_ID), 0, data, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, 2, 2);
            Buffer.BlockCopy(Enables, 0, data, 4, 8);
            return data;
        }

        public static Postflow Deserialize(byte[] data)
        {
            Postflow entity = new Postflow();
            entity.Seq_State_ID = BitConverter.ToInt16(data, 0);
            entity.Timeout = BitConverter.ToInt16(data, 2);
            // BlockCopy counts bytes: 8 bytes fill the four shorts.
            Buffer.BlockCopy(data, 4, entity.Enables, 0, 8);
            return entity;
        }
    }
}
