using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 14-byte record: combo ID and wire weight (2 bytes each), then a 10-byte ASCII name
    /// area holding at most 8 characters.
    /// </summary>
    public class ComboID : IEntity
    {
        public const int Length = 14;

        public short ComboId;
        public short WireWeight;
        public string UIMName;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ComboId), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireWeight), 0, data, index, 2);
            index += 2;

            // At most 8 name bytes are copied, so the last two bytes of the area stay zero.
            byte[] nameBytes = Encoding.ASCII.GetBytes(UIMName);
            Buffer.BlockCopy(nameBytes, 0, data, index, nameBytes.Length <= 8 ? nameBytes.Length : 8);

            return data;
        }
    }
}
