/*
 * Packs eight 16-bit identifiers into a 16-byte record. Each one is written in host byte order, in
 * the order the fields are declared.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class IDTargets : IEntity
    {
        public const int Length = 16;

        public short PreflowID;
        public short StartID;
        public short StartRampID;
        public short WeldID;
        public short CraterRampID;
        public short CraterID;
        public short RetractStopID;
        public short PostflowID;

        /// <summary>
        /// Each field takes two bytes, so WeldID lands at offset 6 and PostflowID at offset 14.
        /// Reordering the fields' copies changes the record layout.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] array = new byte[Length];

            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(PreflowID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(StartID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(StartRampID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CraterRampID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CraterID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RetractStopID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(PostflowID), 0, array, index, 2);

            return array;
        }
    }
}
