/*
 * Converts a settings record to and from a fixed 206-byte buffer. The buffer starts with a
 * four-byte Int32 Index, followed by two 101-byte ASCII slots for Key and Value, each holding up
 * to 100 bytes of text and one spare byte.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [CLSCompliant(false)]
    public class InsightCoreSettings : IEntity
    {

        public int Index;
        public string Key;
        public string Value;

        public byte[] Serialize()
        {
            int offSet = 0;
            byte[] data = new byte[206];//(4+101+101)

            Buffer.BlockCopy(BitConverter.GetBytes(Index), 0, data, offSet, sizeof(int));
            offSet += sizeof(int);

            byte[] keyByte = Encoding.ASCII.GetBytes(Key);
            // Non-ASCII characters encode as '?', and only the first 100 bytes are kept; the
            // unused bytes stay zero.
            Buffer.BlockCopy(keyByte, 0, data, offSet, keyByte.Length <= 100 ? keyByte.Length : 100);
            offSet += (100 + 1);

            byte[] valueByte = Encoding.ASCII.GetBytes(Value);
            Buffer.BlockCopy(valueByte, 0, data, offSet, valueByte.Length <= 100 ? valueByte.Length : 100);
            offSet += (100 + 1);


            return data;
        }

        public static InsightCoreSettings Deserialize(byte[] data)
        {

            InsightCoreSettings appInfo = new InsightCoreSettings();

            int offSet = 0;

            appInfo.Index = BitConverter.ToInt32(data, offSet);
            offSet += sizeof(int);

            // Byte 104 is the Key slot's spare byte and byte 205 is the Value slot's; both are
            // zeroed in the caller's array. Each string is read as exactly 100 characters, so
            // short text comes back padded with NUL.
            data[(sizeof(int)) + (100) ] = 0;
            appInfo.Key = Encoding.ASCII.GetString(data, offSet, 100);
            offSet += 101;

            data[(sizeof(int)) + (100 + 1) + (100 )] = 0;
            appInfo.Value = Encoding.ASCII.GetString(data, offSet, 100);
            offSet += 101;

            return appInfo;
        }

    }

}
