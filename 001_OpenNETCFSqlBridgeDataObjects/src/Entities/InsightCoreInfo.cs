using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 404-byte InsightCoreSettings record: the 16-bit index, then a 402-byte slot holding up
    /// to 400 bytes (200 characters) of UTF-16 value text, zero-padded.
    /// </summary>
    public class InsightCoreInfo : IEntity
    {
        public const int Length = 404;

        public Int16 indexID;
        public string valueBlob;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];

            int offSet = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(indexID), 0, data, offSet, sizeof(Int16));
            offSet += sizeof(Int16);

            // Text beyond 400 bytes is cut off, so the last two bytes of the slot stay zero.
            byte[] valueByte = Encoding.Unicode.GetBytes(valueBlob);
            Buffer.BlockCopy(valueByte, 0, data, offSet, valueByte.Length <= 400 ? valueByte.Length : 400);

            return data;
        }

        /// <summary>
        /// Decodes the whole 400-byte text, so a short value comes back with trailing NUL
        /// characters; SetInsightCoreInfo trims them.
        /// </summary>
        public static InsightCoreInfo Deserialize(byte[] data)
        {
            InsightCoreInfo info = new InsightCoreInfo();
            int offSet = 0;

            info.indexID = BitConverter.ToInt16(data, offSet);
            offSet += sizeof(Int16);

            info.valueBlob = Encoding.Unicode.GetString(data, offSet, 400);

            return info;
        }
    }
}
