/*
 * Packs a five-field record of 16-bit values into 10 bytes and back, with field k at bytes 2k and
 * 2k+1, in the machine's byte order on both sides.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 10-byte record of five shorts: SeqStateID, MinWFSCommand, MaxWFSCommand, MinRetractCommand,
    /// MaxRetractCommand.
    /// </summary>
    internal class WFSMinMax : IEntity
    {
        public const int Length = 10;

        public short SeqStateID;
        public short MinWFSCommand;
        public short MaxWFSCommand;
        public short MinRetractCommand;
        public short MaxRetractCommand;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            short[] values = new short[] { SeqStateID, MinWFSCommand, MaxWFSCommand, MinRetractCommand, MaxRetractCommand };
            // The count is in bytes: 5 shorts of 2 bytes fill Length, and the array's order sets
            // the layout, so MaxRetractCommand lands at bytes 8-9.
            Buffer.BlockCopy(values, 0, data, 0, Length);
            return data;
        }

        /// <summary>
        /// data needs at least 10 bytes; with fewer, or with null, a BitConverter read throws.
        /// </summary>
        public static WFSMinMax Deserialize(byte[] data)
        {
            WFSMinMax entity = new WFSMinMax();
            entity.SeqStateID = BitConverter.ToInt16(data, 0);
            entity.MinWFSCommand = BitConverter.ToInt16(data, 2);
            entity.MaxWFSCommand = BitConverter.ToInt16(data, 4);
            entity.MinRetractCommand = BitConverter.ToInt16(data, 6);
            entity.MaxRetractCommand = BitConverter.ToInt16(data, 8);
            return entity;
        }
    }
}
