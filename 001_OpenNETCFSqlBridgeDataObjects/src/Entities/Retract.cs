/*
 * Converts the retract state's three 16-bit fields to and from a 6-byte array. Serialize and
 * Deserialize use the same fixed offsets, so a record written by one reads back unchanged through
 * the other.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 6-byte retract record: SeqStateID at 0, WFSCommand at 2, Timeout at 4.
    /// </summary>
    internal class Retract : IEntity
    {
        public const int Length = 6;

        public short SeqStateID;
        public short WFSCommand;
        public short Timeout;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, data, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, data, 2, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, 4, 2);
            return data;
        }

        public static Retract Deserialize(byte[] data)
        {
            Retract entity = new Retract();
            // The array needs at least 6 bytes, or BitConverter throws. Any bytes past 6 are
            // ignored.
            entity.SeqStateID = BitConverter.ToInt16(data, 0);
            entity.WFSCommand = BitConverter.ToInt16(data, 2);
            entity.Timeout = BitConverter.ToInt16(data, 4);
            return entity;
        }
    }
}
