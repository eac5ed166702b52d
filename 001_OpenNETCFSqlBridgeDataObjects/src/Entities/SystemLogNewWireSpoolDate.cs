/*
 * Converts a system log entry to and from a 24-byte record: a 16-byte SystemTime followed by four
 * Int16 values at offsets 16, 18, 20 and 22. Serialize and Deserialize walk the same layout, so a
 * record survives a round trip.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class SystemLogNewWireSpoolDate : IEntity
    {
        public const int Length = 24;    // bytes;

        public SystemTime TimeStamp;
        public Int16 BankNumber = 0;
        public Int16 WeldFileNumber = 0;
        public Int16 SequenceState = 0;
        public Int16 SystemLogType = 0;

        #region IEntity Members

        public byte[] Serialize()
        {
            Byte[] data = new Byte[SystemLogNewWireSpoolDate.Length];
            Int32 offset = 0;

            // Exactly 16 bytes are copied from the time stamp's byte array, so the Int16 fields
            // always start at byte 16.
            Buffer.BlockCopy(this.TimeStamp.ToByteArray(), 0, data, offset, 16); offset += 16;
            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileNumber), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceState), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.SystemLogType), 0, data, offset, 2);

            return data;
        }

        public static SystemLogNewWireSpoolDate Deserialize(Byte[] data)
        {
            SystemLogNewWireSpoolDate listItem = new SystemLogNewWireSpoolDate();
            int index = 0;

            // The input must hold at least 24 bytes, because BitConverter throws if an Int16 read
            // runs past the end.
            listItem.TimeStamp = new SystemTime(data, index); index += 16;
            listItem.BankNumber = BitConverter.ToInt16(data, index); index += 2;
            listItem.WeldFileNumber = BitConverter.ToInt16(data, index); index += 2;
            listItem.SequenceState = BitConverter.ToInt16(data, index); index += 2;
            listItem.SystemLogType = BitConverter.ToInt16(data, index);

            return listItem;
        }

        #endregion
    }
}
