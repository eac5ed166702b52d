/*
 * Serializes four Int16 settings, in field order, into a fixed 16-byte buffer using the platform's
 * byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldSeqWebPageProgInfo : IEntity
    {
        /// <summary>
        /// The four fields fill bytes 0–7 only; bytes 8–15 are never written and stay zero.
        /// </summary>
        public const int Length = 16;

        public Int16 SequencerSelection;
        public Int16 VoltageOrTrim;
        public Int16 InductOrSharparc;
        public Int16 WfsOrCurrent;

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];

            int writePosition = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SequencerSelection), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltageOrTrim), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductOrSharparc), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WfsOrCurrent), 0, buffer, writePosition, 2);

            return buffer;
        }

    }
}
