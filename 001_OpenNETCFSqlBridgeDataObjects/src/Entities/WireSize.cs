/*
 * Packs a wire size into 6 bytes. Byte 0 takes the first byte of WireSizeID's two-byte form, and
 * at most four ASCII characters of Name follow from byte 1, with a zero after them. For example,
 * "AB" fills bytes 1–2 and zeroes byte 3.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WireSize : IEntity
    {
        public const int Length = 6;

        public string Name;
        public byte WireSizeID;


        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes((short)WireSizeID), 0, data, index, 1);
            index++;

            byte[] temp = Encoding.ASCII.GetBytes(Name);
            Buffer.BlockCopy(temp, 0, data, index, (temp.Length <= 4 ? temp.Length : 4));
            index += (temp.Length <= 4 ? temp.Length : 4);

            data[index] = 0;

            return data;
        }
    }
}
