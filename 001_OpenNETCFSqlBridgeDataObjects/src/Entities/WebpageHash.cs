/*
 * Packs the hash string as ASCII into a fixed 4-byte record. Longer text is cut to its first four
 * bytes, and shorter text leaves trailing zero bytes.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WebpageHash : IEntity
    {
        public const int Length = 4;
        public string hash;

        public byte[] Serialize()
        {
            byte[] buff = new byte[4];
            int offset = 0;

            byte[] h = Encoding.ASCII.GetBytes(this.hash);
            Buffer.BlockCopy(h, 0, buff, offset, h.Length <= 4 ? h.Length : 4);

            return buff;
        }
    }
}
