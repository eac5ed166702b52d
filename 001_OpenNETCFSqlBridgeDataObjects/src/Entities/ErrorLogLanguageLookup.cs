/*
 * Converts an error-type code and its text to and from a fixed 262-byte record. The record is a
 * 16-bit type followed by 260 bytes of UTF-16 text, so it holds at most 130 two-byte characters.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{

    public class ErrorLogLanguageLookup : IEntity
    {
        public const int Length = 262; //2+260
        public Int16 ErrorType;
        public String ErrorBlob;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offset = 0;

            System.Buffer.BlockCopy(System.BitConverter.GetBytes(this.ErrorType), 0, buffer, offset, 2);
            offset += 2;

            Byte[] stringBytes = System.Text.Encoding.Unicode.GetBytes(this.ErrorBlob);
            // Longer text is cut to 260 bytes, and shorter text leaves the rest of the buffer
            // zero; for example, "Fault" writes 10 bytes followed by 250 zero bytes.
            System.Buffer.BlockCopy(stringBytes, 0, buffer, offset, stringBytes.Length <= 260 ? stringBytes.Length : 260);

            return buffer;
        }

        public static ErrorLogLanguageLookup Deserialize(byte[] data)
        {
            ErrorLogLanguageLookup retVal = new ErrorLogLanguageLookup();
            int offset = 0;

            retVal.ErrorType = System.BitConverter.ToInt16(data, offset);
            offset += 2;

            // All 260 bytes are decoded, so zero padding comes back as trailing NUL characters in
            // ErrorBlob.
            retVal.ErrorBlob = System.Text.Encoding.Unicode.GetString(data, offset, 260);

            return retVal;
        }

        #endregion

    }
}
