using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Twelve-byte record of one bank combo: a 2-byte combo number, then a 10-byte ASCII weld tag
    /// area (up to 8 characters, zero-padded).
    /// </summary>
    public class BankComboWeldTag : IEntity
    {
        public const int Length = 12;

        public short ComboNumber;
        public string Name;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] data = new byte[BankComboWeldTag.Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ComboNumber), 0, data, index, 2);
            index += 2;
            byte[] nameBytes = Encoding.ASCII.GetBytes(Name);
            // At most 8 tag bytes are copied, so the last two bytes of the area stay zero.
            Buffer.BlockCopy(nameBytes, 0, data, index, nameBytes.Length <= 8 ? nameBytes.Length : 8);

            return data;
        }

        #endregion
    }
}
