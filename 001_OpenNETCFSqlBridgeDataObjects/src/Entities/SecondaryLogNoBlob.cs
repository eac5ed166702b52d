/*
 * Converts one secondary-circuit log entry to and from a fixed 40-byte record. The record is a
 * 16-byte SystemTime timestamp followed by six 32-bit unsigned measurements, each in
 * BitConverter's machine byte order. Serialize and Deserialize walk the same offsets in the same
 * order. Adding, removing or reordering a field in one must therefore be matched exactly in the
 * other and in Length.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [CLSCompliant(false)]
    public class SecondaryLogNoBlob : IEntity
    {
        /// <summary>
        /// 16 bytes of timestamp plus 6 × 4 bytes of measurements gives 40, the exact size
        /// Serialize allocates.
        /// </summary>
        public const Int32 Length = 40;

        public SystemTime TimeStamp;
        public UInt32 MeasuredTorchVolts;
        public UInt32 MeasuredTorchResistance;
        public UInt32 MeasuredSecondaryVolts;
        public UInt32 MeasuredSecondaryAmps;
        public UInt32 MeasuredSecondaryResistance;
        public UInt32 PassFail;

        public byte[] Serialize()
        {
            int offset = 0;
            byte[] buffer = new byte[Length];
            // Only the first 16 bytes of the timestamp's byte array are copied, so it must yield
            // at least that many.
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, buffer, offset, 16);
            offset += 16;
            Buffer.BlockCopy(BitConverter.GetBytes(MeasuredTorchVolts), 0, buffer, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(MeasuredTorchResistance), 0, buffer, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryVolts), 0, buffer, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryAmps), 0, buffer, offset, 4);
            offset += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryResistance), 0, buffer, offset, 4);
            offset += 4;
            // The last field sits at offset 16 + 5 × 4 = 36 and fills bytes 36–39, ending exactly
            // at Length, so no further offset step is needed.
            Buffer.BlockCopy(BitConverter.GetBytes(PassFail), 0, buffer, offset, 4);
            return buffer;
        }

        /// <summary>
        /// Reads the same layout starting at index 0, so the array needs at least 40 bytes; with
        /// fewer, the BitConverter reads past the end throw.
        /// </summary>
        public static SecondaryLogNoBlob Deserialize(byte[] data)
        {
            SecondaryLogNoBlob ret = new SecondaryLogNoBlob();
            int offset = 0;
            ret.TimeStamp = new SystemTime(data, offset);
            offset += 16;
            ret.MeasuredTorchVolts = BitConverter.ToUInt32(data, offset);
            offset += 4;
            ret.MeasuredTorchResistance = BitConverter.ToUInt32(data, offset);
            offset += 4;
            ret.MeasuredSecondaryVolts = BitConverter.ToUInt32(data, offset);
            offset += 4;
            ret.MeasuredSecondaryAmps = BitConverter.ToUInt32(data, offset);
            offset += 4;
            ret.MeasuredSecondaryResistance = BitConverter.ToUInt32(data, offset);
            offset += 4;
            ret.PassFail = BitConverter.ToUInt32(data, offset);
            return ret;
        }
    }
}
