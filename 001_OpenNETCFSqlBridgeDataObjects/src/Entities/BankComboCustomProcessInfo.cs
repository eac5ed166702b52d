using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A struct representing the custom process info for a weld.
    /// </summary>
    public class BankComboCustomProcessInfo : IEntity
    {
        /// <summary>
        /// The bank ID for this item.
        /// </summary>
        public Int16 BankID;

        /// <summary>
        /// The combo number selection for this item.
        /// </summary>
        public Int16 ComboNumber;

        /// <summary>
        /// The combo ID for this item.
        /// </summary>
        public Int32 ComboID;

        /// <summary>
        /// The UIM info name for this item.
        /// </summary>
        public string UIMInfoName;

        /// <summary>
        /// The length in bytes of this structure.
        /// </summary>
        public const int Length = 16;

        /// <summary>
        /// Serializes this structure to a byte[].
        /// </summary>
        /// <returns>The byte[] representation of this structure.</returns>
        public byte[] Serialize()
        {
            // Layout: BankID at 0, ComboNumber at 2, ComboID at 4, then the UTF-16 name from 8 to
            // 15.
            byte[] msg = new byte[Length];

            int dstOffset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankID), 0, msg, dstOffset, 2);
            dstOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.ComboNumber), 0, msg, dstOffset, 2);
            dstOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.ComboID), 0, msg, dstOffset, 4);
            dstOffset += 4;

            // Each character takes two bytes, so only four fit; a longer name makes BlockCopy
            // throw, and a null name throws before that.
            byte[] nameBytes = Encoding.Unicode.GetBytes(this.UIMInfoName.ToCharArray());

            Buffer.BlockCopy(nameBytes, 0, msg, dstOffset, nameBytes.Length);

            return msg;
        }

        public static BankComboCustomProcessInfo Deserialize(byte[] data)
        {
            BankComboCustomProcessInfo process = new BankComboCustomProcessInfo();

            int offset = 0;
            process.BankID = BitConverter.ToInt16(data, offset);
            offset += 2;

            process.ComboNumber = BitConverter.ToInt16(data, offset);
            offset += 2;

            process.ComboID = BitConverter.ToInt32(data, offset);
            offset += 4;

            // Exactly 8 bytes are read as four characters, and any NUL padding is kept in the
            // string.
            process.UIMInfoName = Encoding.Unicode.GetString(data, offset, 8);
            
            return process;
        }
    }
}
