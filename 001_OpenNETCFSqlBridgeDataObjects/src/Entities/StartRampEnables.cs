/*
 * Packs five short fields into a fixed 10-byte record in field order, two bytes each, in the
 * machine's byte order from BitConverter. SequenceID fills bytes 0 to 1, and ManualEnable fills
 * bytes 8 to 9.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class StartRampEnables : IEntity
    {
        /// <summary>
        /// Five fields of two bytes each give 10 bytes.
        /// </summary>
        public const int Length = 10;

        public short SequenceID;
        public short SmartEnable;
        public short TBDEnable;
        public short SimpleEnable;
        public short ManualEnable;

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offs = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SequenceID), 0, buffer, offs, 2);
            offs += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(SmartEnable), 0, buffer, offs, 2);
            offs += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(TBDEnable), 0, buffer, offs, 2);
            offs += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(SimpleEnable), 0, buffer, offs, 2);
            offs += 2;

            // The offset is not advanced after the last field because the buffer is full at 10
            // bytes.
            Buffer.BlockCopy(BitConverter.GetBytes(ManualEnable), 0, buffer, offs, 2);

            return buffer;
        }

    }
}
