/*
 * Converts a record made of a 16-bit id and a UTF-16 text value to and from a fixed 104-byte
 * buffer. The buffer holds two bytes of id, a 100-byte text slot and two spare bytes.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class InsightCoreSecurityInfo : IEntity
    {
        public const int Length = 104;

        public Int16 indexID;
        public string valueBlob;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];

            int offSet = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(indexID), 0, data, offSet, sizeof(Int16));
            offSet += sizeof(Int16);

            byte[] valueByte = Encoding.Unicode.GetBytes(valueBlob);
            // Text longer than 50 UTF-16 characters (100 bytes) is cut off, and shorter text
            // leaves the rest of the slot zero; for example, "ab" fills 4 bytes and 96 stay zero.
            Buffer.BlockCopy(valueByte, 0, data, offSet, valueByte.Length <= 100 ? valueByte.Length : 100);
            offSet += (100 + 2);


            return data;
        }

        public static InsightCoreSecurityInfo Deserialize(byte[] data)
        {
            InsightCoreSecurityInfo insightInfo = new InsightCoreSecurityInfo();
            int offSet = 0;

            insightInfo.indexID = BitConverter.ToInt16(data, offSet);
            offSet += sizeof(Int16);


            // Clears the last spare byte in the caller's array, which the decode below does not
            // read; the decoded value keeps any trailing NUL characters.
            data[(sizeof(Int16)) + (100 + 1)] = 0;
            // Decodes the slot as UTF-16, matching the encoding that Serialize writes.
            insightInfo.valueBlob = Encoding.Unicode.GetString(data, offSet, 100);
            offSet += 102;

            return insightInfo;
        }
    }
}
