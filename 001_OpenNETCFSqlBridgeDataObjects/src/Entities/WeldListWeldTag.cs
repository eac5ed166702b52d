/*
 * Converts a weld tag to and from a fixed 9-byte form: up to 8 ASCII bytes followed by a zero
 * byte.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class WeldListWeldTag : IEntity
    {
        public static readonly int Length = 8 + 1;

        public string WeldTag;

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offset = 0;
 
            byte[] temp = ASCIIEncoding.ASCII.GetBytes(WeldTag);
            Buffer.BlockCopy(temp, 0, buffer, offset, temp.Length <= 8 ? temp.Length : 8);
            // A longer tag is cut to 8 bytes. For example, "ABCDEFGHIJ" fills bytes 0 to 7 and the
            // terminator goes at byte 8, while "AB12" fills bytes 0 to 3 and leaves byte 4 as
            // zero.
            offset += temp.Length <= 8 ? temp.Length : 8;

            buffer[offset] = 0;
			
			return buffer;
        }

        public static WeldListWeldTag Deserialize(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentException("bytes cannot be null");

            if (bytes.Length < Length)
                throw new ArgumentException("bytes must be WeldListWeldTag.Length bytes in length");

            var obj = new WeldListWeldTag();

            // Exactly 8 bytes are decoded, so a shorter tag keeps its zero padding as '\0'
            // characters in the string.
            obj.WeldTag = ASCIIEncoding.ASCII.GetString(bytes, 0, 8);

            // This writes a zero into the caller's array at index 8.
            bytes[8] = 0;

            return obj;
        }
    }
}
