/*
 * Packs a bank, combo and alloy index and a short ASCII name into a fixed 16-byte record, and
 * reads one back. The three Int16 values take bytes 0-5 in platform byte order, and the name
 * follows from byte 6.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class BankComboUIMTag : IEntity
    {
        public const int Length = 16;    // bytes;

        public Int16 BankID;
        public Int16 ComboID;
        public Int16 AlloyIndex;

        public String UIMInfoName;

        #region IEntity Members
        public byte[] Serialize()
        {
            Byte[] data = new Byte[BankComboUIMTag.Length];
            Int32 offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.ComboID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.AlloyIndex), 0, data, offset, 2); offset += 2;

            // UIMInfoName must not be null. At most its first 8 ASCII bytes are kept in bytes
            // 6-13, so bytes 14 and 15 are always zero.
            Byte[] asciiStringBytes = System.Text.Encoding.ASCII.GetBytes(this.UIMInfoName);
            Buffer.BlockCopy(asciiStringBytes, 0, data, offset, asciiStringBytes.Length <= 8 ? asciiStringBytes.Length : 8); offset += 10;

            return data;
        }

        public static BankComboUIMTag Deserialize(Byte[] data)
        {
            BankComboUIMTag rec = new BankComboUIMTag();
            Int32 offset = 0;

            rec.BankID = BitConverter.ToInt16(data, offset); offset += 2;
            rec.ComboID = BitConverter.ToInt16(data, offset); offset += 2;
            rec.AlloyIndex = BitConverter.ToInt16(data, offset); offset += 2;

            // This zeroes byte 15 of the caller's array, which must be at least 16 bytes long. The
            // 10-byte name read from bytes 6-15 therefore always ends in a '\0' character, along
            // with any other zero padding.
            data[BankComboUIMTag.Length-1] = 0;
            rec.UIMInfoName = System.Text.Encoding.ASCII.GetString(data, offset, 10); 

            return rec;
        }
        #endregion
    }
}
