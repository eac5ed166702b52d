/*
 * Packs a process program's id, short name, author and long description into a fixed 154-byte
 * record. The layout is a 16-bit id at byte 0, a 20-byte short-name slot at 2, a 32-byte author
 * slot at 22 and 100 bytes of UTF-16 description at 54. Unused bytes in each slot stay zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class ProgramDetailWrite : IEntity
    {
        public const int Length = 154;

        public Int16 ProcessProgramIDent;
        public string ShortName;  
        public string Author;
        public string LongDescriptionBlob;

        public byte[] Serialize()
        {
            var bytes = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ProcessProgramIDent), 0, bytes, offset, sizeof(Int16));
            offset += sizeof(Int16);

            // A null ShortName makes GetBytes throw, and non-ASCII characters are encoded as '?'.
            var tmp = Encoding.ASCII.GetBytes(ShortName);
            // At most 8 bytes are copied into the 20-byte slot, and the rest stays zero.
            Buffer.BlockCopy(tmp, 0, bytes, offset, tmp.Length <= 8 ? tmp.Length : 8);
            offset += 20;

            tmp = Encoding.ASCII.GetBytes(Author);
            // Author is cut to 29 bytes inside its 32-byte slot.
            Buffer.BlockCopy(tmp, 0, bytes, offset, tmp.Length <= 29 ? tmp.Length : 29);
            offset += 32;

            tmp = Encoding.Unicode.GetBytes(LongDescriptionBlob);
            // The 100 bytes hold 50 UTF-16 characters, and because the cut falls on an even count
            // no character is split.
            Buffer.BlockCopy(tmp, 0, bytes, offset, tmp.Length <= 100 ? tmp.Length : 100);

            return bytes;
        }

        /// <summary>
        /// Reads text fields at the same offsets Serialize uses, as ASCII except the UTF-16
        /// description; data needs at least 154 bytes.
        /// </summary>
        public static ProgramDetailWrite Deserialize(byte[] data)
        {
            var entity = new ProgramDetailWrite();
            int offset = 0;

            entity.ProcessProgramIDent = BitConverter.ToInt16(data, offset);
            offset += sizeof(Int16);

            data[153] = 0;
            entity.ShortName = Encoding.ASCII.GetString(data, offset, 20);
            offset += 20;

            data[153] = 0;
            entity.Author = Encoding.ASCII.GetString(data, offset, 32);
            offset += 32;


            data[153] = 0;
            entity.LongDescriptionBlob = Encoding.Unicode.GetString(data, offset, 100);

            return entity;
        }
    }
}
