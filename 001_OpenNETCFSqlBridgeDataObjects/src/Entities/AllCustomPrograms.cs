using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// One custom program, 272 bytes: ComboId and Visibile (2 bytes each), a 16-byte time stamp,
    /// a 20-byte short name area (at most 8 ASCII bytes), a 32-byte author area (at most 29 ASCII
    /// bytes) and a 200-byte long description area of UTF-16 (at most 100 characters).
    /// </summary>
    public class AllCustomPrograms : IEntity
    {
        public const int Length = 2 + 2 + 16 + 20 + 32 + 200;

        public short ComboId;
        public short Visibile;
        public SystemTime TimeStamp;
        public string ShortName;
        public string Author;
        public string LongDescriptionBlob;

        public byte[] Serialize()
        {
            byte[] blob = new byte[AllCustomPrograms.Length];
            int index = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboId), 0, blob, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Visibile), 0, blob, index, 2);
            index += 2;
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, blob, index, 16);
            index += 16;
            byte[] shortBytes = Encoding.ASCII.GetBytes(ShortName);
            Buffer.BlockCopy(shortBytes, 0, blob, index, shortBytes.Length <= 8 ? shortBytes.Length : 8);
            index += 20;
            byte[] authorBytes = Encoding.ASCII.GetBytes(Author);
            Buffer.BlockCopy(authorBytes, 0, blob, index, authorBytes.Length <= 29 ? authorBytes.Length : 29);
            index += 32;
            byte[] longDescBytes = Encoding.Unicode.GetBytes(LongDescriptionBlob);
            Buffer.BlockCopy(longDescBytes, 0, blob, index, longDescBytes.Length <= 200 ? longDescBytes.Length : 200);
            return blob;
        }
    }
}
