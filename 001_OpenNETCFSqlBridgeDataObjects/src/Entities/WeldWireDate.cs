/*
 * Converts wire-usage data to and from a 26-byte layout in machine byte order. BankNumber sits at
 * 0–1, PoundsUsed at 2–3, the 32-bit InchesUsed at 4–7, PoundsLeft at 8–9 and a 16-byte SystemTime
 * at 10–25. Deserialize reads the fields back at the same offsets that Serialize writes them.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [System.CLSCompliantAttribute(false)]
    public class WeldWireDate : IEntity
    {
        /// <summary>
        /// 2 + 2 + 4 + 2 + 16 = 26.
        /// </summary>
        public const int Length = 26;

        public UInt16 BankNumber;
        public ushort PoundsUsed;
        public uint InchesUsed;
        public ushort PoundsLeft;
        public SystemTime TimeStamp;

        public byte[] Serialize()
        {
            int index = 0;
            // Sized with the literal 26 rather than Length, so the two must stay equal.
            byte[] data = new byte[26];

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            Buffer.BlockCopy(BitConverter.GetBytes(this.PoundsUsed), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            // InchesUsed is the only four-byte field, so index advances by 4 here.
            Buffer.BlockCopy(BitConverter.GetBytes(this.InchesUsed), 0, data, index, sizeof(uint));
            index += sizeof(UInt32);

            Buffer.BlockCopy(BitConverter.GetBytes(this.PoundsLeft), 0, data, index, sizeof(UInt16));
            index += sizeof(UInt16);

            Buffer.BlockCopy(this.TimeStamp.ToByteArray(), 0, data, index, 16);

            return data;
        }

        public static WeldWireDate Deserialize(byte[] data)
        {
            WeldWireDate wwd = new WeldWireDate();
            int index = 0;

            wwd.BankNumber = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);
            wwd.PoundsUsed = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);
            wwd.InchesUsed = BitConverter.ToUInt32(data, index);
            index += sizeof(UInt32);
            wwd.PoundsLeft = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            // The timestamp is read from offset 10, the index reached after the four numbers.
            wwd.TimeStamp = new SystemTime(data, index);

            return wwd;
        }
    }
}
