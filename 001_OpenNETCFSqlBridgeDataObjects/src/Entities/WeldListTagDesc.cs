/*
 * Serializes a short name and a long description into a 70-byte ASCII record: a 20-byte slot
 * holding up to 8 name bytes, then up to 50 description bytes.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldListTagDesc : IEntity
    {
        public const int Length = 70;
        public string ShortName;
        public string LongDescription;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            byte[] temp = Encoding.ASCII.GetBytes(ShortName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 8) ? temp.Length : 8);
            // The next field starts at byte 20 whatever the name's length, and the unused slot
            // bytes stay zero.
            offset += 20;

            temp = Encoding.ASCII.GetBytes(LongDescription);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 50) ? temp.Length : 50);

            return bytes;
        }
    }
}
