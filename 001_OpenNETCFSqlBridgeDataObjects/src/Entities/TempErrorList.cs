/*
 * Holds error text as a fixed 50-byte UTF-16 block, which fits 25 characters.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class TempErrorList : IEntity
    {
        public const int Length = 10 * 5;
        public string ErrorBlob;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] blob = new byte[Length];
            int index = 0;
            byte[] errBytes = Encoding.Unicode.GetBytes(ErrorBlob);           
            // Longer text is cut at 50 bytes (25 characters), and shorter text leaves zero bytes
            // after it.
            Buffer.BlockCopy(errBytes, 0, blob, index, errBytes.Length <= Length ? errBytes.Length : Length);
            return blob;
        }

        public static TempErrorList Deserialize(byte[] data)
        {
            TempErrorList entity = new TempErrorList();
            int index = 0;
            // All 50 bytes are decoded, so trailing zero bytes come back as NUL characters in
            // ErrorBlob.
            entity.ErrorBlob = Encoding.Unicode.GetString(data, index, Length);
            return entity;
        }
        #endregion
    }
}
