/*
 * Packs a string into a fixed 4-byte ASCII field. Longer strings are cut to their first four
 * bytes, and shorter ones leave zero bytes at the end: "ab" gives 61 62 00 00.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WebpageHashLogin : IEntity
    {
        public const int Length = 4;

        public string hash;

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];

            int writePosition = 0;
            byte[] tempArray = System.Text.ASCIIEncoding.ASCII.GetBytes(hash);
            Buffer.BlockCopy(tempArray, 0, buffer, writePosition, tempArray.Length <= Length ? tempArray.Length : Length);

            return buffer;
        }

    }
}
