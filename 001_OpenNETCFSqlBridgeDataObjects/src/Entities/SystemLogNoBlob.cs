/*
 * Defines the fixed 24-byte record for a change-log entry without its blob: a 16-byte SystemTime
 * followed by four Int16 fields. Serialize and Deserialize walk the same offsets in the same
 * order, so a record written by one reads back unchanged through the other. Both methods use the
 * platform's byte order.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class SystemLogNoBlob : IEntity
    {
        /// <summary>
        /// 16 bytes of time stamp plus 4 × 2 bytes of Int16 fields gives 24.
        /// </summary>
        public const int Length = 24;

        public SystemTime TimeStamp;
        public Int16 BankNumber;
        public Int16 WeldFileNumber;
        public Int16 SequenceState;
        public Int16 SystemLogType;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];

            int writePosition = 0;

            // Only the first 16 bytes of ToByteArray are copied, so it must return at least that
            // many.
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, buffer, writePosition, 16);
            writePosition += 16;
            Buffer.BlockCopy(BitConverter.GetBytes(BankNumber), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldFileNumber), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SequenceState), 0, buffer, writePosition, 2);
            writePosition += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SystemLogType), 0, buffer, writePosition, 2);

            return buffer;
        }

        #endregion
        #region Static

        /// <summary>
        /// Reads offsets 0–15 as the time stamp, 16–17 as the bank, 18–19 as the weld file, 20–21
        /// as the sequence state and 22–23 as the log type. The data must hold at least 24 bytes or
        /// BitConverter throws.
        /// </summary>
        public static SystemLogNoBlob Deserialize(byte[] data)
        {
            SystemLogNoBlob dataObj = new SystemLogNoBlob();
            int readPosition = 0;

            dataObj.TimeStamp = new SystemTime(data, readPosition);
            readPosition += 16;
            dataObj.BankNumber = BitConverter.ToInt16(data, readPosition);
            readPosition += 2;
            dataObj.WeldFileNumber = BitConverter.ToInt16(data, readPosition);
            readPosition += 2;
            dataObj.SequenceState = BitConverter.ToInt16(data, readPosition);
            readPosition += 2;
            dataObj.SystemLogType = BitConverter.ToInt16(data, readPosition);

            return dataObj;
        }

        #endregion
    }
}
