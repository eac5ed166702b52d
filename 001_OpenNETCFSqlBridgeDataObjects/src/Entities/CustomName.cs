using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 20-byte record: the short description, at most 8 ASCII bytes, zero-padded.
    /// </summary>
    public class CustomName : IEntity
    {
        public const int Length = 20;

        public string ShortDescription;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            byte[] temp = Encoding.ASCII.GetBytes(ShortDescription);
            Buffer.BlockCopy(temp, 0, bytes, 0, temp.Length <= 8 ? temp.Length : 8);
            return bytes;
        }
    }
}
