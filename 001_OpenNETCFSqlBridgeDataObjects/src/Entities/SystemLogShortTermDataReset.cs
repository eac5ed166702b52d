/*
 * Converts a log record to and from a 24-byte layout. A 16-byte SystemTime sits at offsets 0–15,
 * followed by BankNumber, WeldFileNumber, SequenceState and SystemLogType as 16-bit values at 16,
 * 18, 20 and 22, in machine byte order. Serialize and Deserialize walk the same offsets in the
 * same order, so a change to one must be mirrored in the other.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class SystemLogShortTermDataReset : IEntity
    {
        #region Members

        /// <summary>
        /// 16 timestamp bytes plus four 2-byte shorts = 24.
        /// </summary>
        public const int Length = 16 + sizeof(short) * 4;

        public SystemTime TimeStamp;
        public short BankNumber;
        public short WeldFileNumber;
        public short SequenceState;
        public short SystemLogType;
        #endregion 

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];

            int index = 0;
            // Copies exactly 16 bytes of ToByteArray's result; BlockCopy throws if that array is
            // shorter than 16.
            Buffer.BlockCopy(this.TimeStamp.ToByteArray(), 0, data, index, 16);
            index += 16;

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, index, sizeof(short));
            index += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileNumber), 0, data, index, sizeof(short));
            index += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceState), 0, data, index, sizeof(short));
            index += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(this.SystemLogType), 0, data, index, sizeof(short));

            return data;
        }

        public static SystemLogShortTermDataReset Deserialize(byte[] data)
        {
            SystemLogShortTermDataReset lg = new SystemLogShortTermDataReset();
            int index = 0;

            // The timestamp is read starting at offset 0, and the four shorts follow from offset
            // 16.
            lg.TimeStamp = new SystemTime(data, index);
            index += 16;

            lg.BankNumber = BitConverter.ToInt16(data, index);
            index += sizeof(short);

            lg.WeldFileNumber = BitConverter.ToInt16(data, index);
            index += sizeof(short);

            lg.SequenceState = BitConverter.ToInt16(data, index);
            index += sizeof(short);

            lg.SystemLogType = BitConverter.ToInt16(data, index);

            return lg;
        }
    }
}
