using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 102-byte record: a 2-byte error ID followed by a 100-byte UTF-16 text area (50
    /// characters).
    /// </summary>
    public class ErrorList : IEntity
    {
        public const int Length = 102; //2+100
        public Int16 ErrorID;
        public String ErrorBlob;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(this.ErrorID), 0, buffer, offset, 2);
            offset += 2;

            // Text longer than 50 UTF-16 chars is cut at 100 bytes; shorter text leaves the rest of
            // the area zero-filled.
            byte[] stringBytes = Encoding.Unicode.GetBytes(this.ErrorBlob);
            Buffer.BlockCopy(stringBytes, 0, buffer, offset, stringBytes.Length <= 100 ? stringBytes.Length : 100);

            return buffer;
        }

        /// <summary>
        /// Always decodes all 100 text bytes, so a short text comes back followed by '\0' padding
        /// characters.
        /// </summary>
        public static ErrorList Deserialize(byte[] data)
        {
            ErrorList retVal = new ErrorList();
            int offset = 0;

            retVal.ErrorID = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.ErrorBlob = Encoding.Unicode.GetString(data, offset, 100);

            return retVal;
        }

        #endregion
    }
}
