using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Custom text of one combination, 152 bytes: a 20-byte short description area (at most 8
    /// ASCII bytes), a 16-byte time stamp, a 32-byte author area (at most 29 ASCII bytes) and an
    /// 84-byte long description area of UTF-16 (at most 41 characters, so the last two bytes stay
    /// zero).
    /// </summary>
    public class CustomText : IEntity
    {
        public const int Length = 20 + 16 + 32 + 84;

        public string ShortDescription;
        public SystemTime TimeStamp;
        public string Author;
        public string LongDescriptionBlob;

        #region IEntity Members

        /// <summary>
        /// Text is cut to fit its area, and unused bytes stay zero.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] blob = new byte[CustomText.Length];
            int index = 0;
            byte[] shortDescBytes = Encoding.ASCII.GetBytes(ShortDescription);
            Buffer.BlockCopy(shortDescBytes, 0, blob, index, shortDescBytes.Length <= 8 ? shortDescBytes.Length : 8);
            index += 20;
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, blob, index, 16);
            index += 16;
            byte[] authorBytes = Encoding.ASCII.GetBytes(Author);
            Buffer.BlockCopy(authorBytes, 0, blob, index, authorBytes.Length <= 29 ? authorBytes.Length : 29);
            index += 32;
            byte[] longDescBytes = Encoding.Unicode.GetBytes(LongDescriptionBlob);
            Buffer.BlockCopy(longDescBytes, 0, blob, index, longDescBytes.Length <= 82 ? longDescBytes.Length : 82);
            return blob;
        }

        #endregion

        /// <summary>
        /// Reads the areas at the offsets Serialize uses; the texts keep their zero padding.
        /// </summary>
        public static CustomText Deserialize(byte[] data)
        {
            CustomText entity = new CustomText();
            int index = 0;

            entity.ShortDescription = Encoding.ASCII.GetString(data, index, 20);
            index += 20;
            entity.TimeStamp = new SystemTime(data, index);
            index += 16;
            entity.Author = Encoding.ASCII.GetString(data, index, 32);
            index += 32;
            entity.LongDescriptionBlob = Encoding.Unicode.GetString(data, index, 84);

            return entity;
        }
    }
}
