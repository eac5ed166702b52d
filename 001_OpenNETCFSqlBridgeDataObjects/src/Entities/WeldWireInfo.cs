/*
 * Converts spool information to and from a 10-byte layout of five unsigned 16-bit values in
 * machine byte order. SpoolID, BankNumber, SpoolWeight, WarningLevel and PoundsLeft sit at offsets
 * 0, 2, 4, 6 and 8. Serialize writes them and Deserialize reads them in that same order, so the
 * field order defines the byte format.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [System.CLSCompliantAttribute(false)]
    public class WeldWireInfo : IEntity
    {
        /// <summary>
        /// Five two-byte fields: 5 × 2 = 10.
        /// </summary>
        public const int Length = sizeof(ushort) * 5;

        public UInt16 SpoolID;
        public UInt16 BankNumber;
        public UInt16 SpoolWeight;
        public UInt16 WarningLevel;
        public UInt16 PoundsLeft;

        public byte[] Serialize()
        {
            int index = 0;
            byte[] data = new byte[WeldWireInfo.Length];

            Buffer.BlockCopy(BitConverter.GetBytes(this.SpoolID), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            Buffer.BlockCopy(BitConverter.GetBytes(this.SpoolWeight), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            Buffer.BlockCopy(BitConverter.GetBytes(this.WarningLevel), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            // The last field fills bytes 8–9, so index is not advanced further.
            Buffer.BlockCopy(BitConverter.GetBytes(this.PoundsLeft), 0, data, index, sizeof(UInt16));

            return data;
        }

        /// <summary>
        /// data needs at least 10 bytes; a shorter array makes BitConverter throw partway through.
        /// </summary>
        public static WeldWireInfo Deserialize(byte[] data)
        {
            WeldWireInfo ww = new WeldWireInfo();
            int index = 0;

            ww.SpoolID = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            ww.BankNumber = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            ww.SpoolWeight = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            ww.WarningLevel = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            ww.PoundsLeft = BitConverter.ToUInt16(data, index);

            return ww;
        }
    }
}
