using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 200-byte record: the long description in UTF-16 (at most 100 characters), zero-padded.
    /// </summary>
    public class CustomProgramDetail : IEntity
    {
        public const int Length = 200;

        public string LongDescriptionBlob;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            byte[] temp = Encoding.Unicode.GetBytes(LongDescriptionBlob);
            Buffer.BlockCopy(temp, 0, bytes, 0, temp.Length <= 200 ? temp.Length : 200);
            return bytes;
        }
    }
}
