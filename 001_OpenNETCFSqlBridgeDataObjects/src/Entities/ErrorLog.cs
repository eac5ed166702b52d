using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 544-byte record: 16-byte timestamp, four Int16 fields (8 bytes), then a 520-byte
    /// UTF-16 text field (260 characters).
    /// </summary>
    public class ErrorLog : IEntity
    {
        public const int Length = 544;

        public SystemTime TimeStamp;
        public Int16 BankNumber;
        public Int16 WeldFileNumber;
        public Int16 SequenceState;
        public Int16 ErrorType;
        public string ErrorBlob;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];

            int offset = 0;
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, data, offset, 16);
            offset += 16;
            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileNumber), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceState), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.ErrorType), 0, data, offset, 2);
            offset += 2;
            // Text longer than 520 bytes is cut to 260 characters; shorter text leaves the rest of
            // the field zero.
            byte[] s = Encoding.Unicode.GetBytes(this.ErrorBlob);
            Buffer.BlockCopy(s, 0, data, offset, s.Length <= 520 ? s.Length : 520);
            return data;
        }

        /// <summary>
        /// Mirrors Serialize; all 520 text bytes are decoded, so a shorter blob comes back padded
        /// with NUL characters.
        /// </summary>
        public static ErrorLog Deserialize(byte[] data)
        {
            ErrorLog item = new ErrorLog();

            int offset = 0;
            item.TimeStamp = new SystemTime(data, offset);
            offset += 16;
            item.BankNumber = BitConverter.ToInt16(data, offset);
            offset += 2;
            item.WeldFileNumber = BitConverter.ToInt16(data, offset);
            offset += 2;
            item.SequenceState = BitConverter.ToInt16(data, offset);
            offset += 2;
            item.ErrorType = BitConverter.ToInt16(data, offset);
            offset += 2;
            item.ErrorBlob = Encoding.Unicode.GetString(data, offset, 520);
            return item;
        }
    }
}
