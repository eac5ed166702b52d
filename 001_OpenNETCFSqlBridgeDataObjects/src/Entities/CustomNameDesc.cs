using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 64-byte record: the 2-byte weld number at 0, a 12-byte short name area at 2 (ASCII) and a
    /// 50-byte long description area at 14 (ASCII).
    /// </summary>
    public class CustomNameDesc : IEntity
    {
        public const int Length = 2 + 12 + 50;

        public short ProcessProgramIDent;
        public string ShortName;
        public string LongDescription;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ProcessProgramIDent), 0, bytes, offset, 2);
            offset += 2;

            // At most 8 name bytes and 50 description bytes; the rest stays zero.
            byte[] temp = Encoding.ASCII.GetBytes(ShortName);
            Buffer.BlockCopy(temp, 0, bytes, offset, temp.Length <= 8 ? temp.Length : 8);
            offset += 12;

            temp = Encoding.ASCII.GetBytes(LongDescription);
            Buffer.BlockCopy(temp, 0, bytes, offset, temp.Length <= 50 ? temp.Length : 50);

            return bytes;
        }

        /// <summary>
        /// Reads the fields at the offsets Serialize uses; the texts keep their zero padding.
        /// </summary>
        public static CustomNameDesc Deserialize(byte[] data)
        {
            CustomNameDesc entity = new CustomNameDesc();
            int offset = 0;

            entity.ProcessProgramIDent = BitConverter.ToInt16(data, offset);
            offset += 2;

            entity.ShortName = Encoding.ASCII.GetString(data, offset, 12);
            offset += 12;

            entity.LongDescription = Encoding.ASCII.GetString(data, offset, 50);

            return entity;
        }
    }
}
