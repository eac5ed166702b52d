/*
 * Packs three 16-bit fields into a fixed 6-byte record and reads them back, in the order
 * WeldConfigID, WeldComboNum, WeldFileNumber, each two bytes in the machine's BitConverter byte
 * order.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldListFileCopyInfoSet : IEntity
    {
        /// <summary>
        /// Must match the 6 bytes Serialize writes and Deserialize reads.
        /// </summary>
        public const int Length = 6;

        public short WeldConfigID;
        public short WeldComboNum;
        public short WeldFileNumber;

        public byte[] Serialize()
        {
            byte[] result = new byte[6];
            int offset = 0;

            // For example, WeldConfigID 1 on a little-endian device lands as bytes 01 00 at
            // offsets 0–1.
            Buffer.BlockCopy(BitConverter.GetBytes(WeldConfigID), 0, result, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldComboNum), 0, result, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldFileNumber), 0, result, offset, 2);

            return result;
        }

        public static WeldListFileCopyInfoSet Deserialize(byte[] data)
        {
            WeldListFileCopyInfoSet R = new WeldListFileCopyInfoSet();

            int offset = 0;
            // Reads from offset 0, so input shorter than 6 bytes throws in BitConverter.
            R.WeldConfigID = BitConverter.ToInt16(data, offset); offset += 2;
            R.WeldComboNum = BitConverter.ToInt16(data, offset); offset += 2;
            R.WeldFileNumber = BitConverter.ToInt16(data, offset);

            return R;
        }
    }
}
