using System;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The ErrorLog record without its text: a 16-byte SystemTime plus four Int16 fields,
    /// 16 + 4 × 2 = 24 bytes.
    /// </summary>
    public class ErrorLogNoBlob : IEntity
    {
        public const int Length = 24;

        public SystemTime TimeStamp;
        public Int16 BankNumber;
        public Int16 WeldFileNumber;
        public Int16 SequenceState;
        public Int16 ErrorType;

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];

            int writePosition = 0;

            // Offsets are time stamp 0-15, bank 16-17, weld file 18-19, sequence state 20-21 and
            // error type 22-23.
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, buffer, writePosition, 16);
            writePosition += 16;
            Buffer.BlockCopy(BitConverter.GetBytes(BankNumber), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldFileNumber), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SequenceState), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ErrorType), 0, buffer, writePosition, 2);

            return buffer;
        }
    }
}
