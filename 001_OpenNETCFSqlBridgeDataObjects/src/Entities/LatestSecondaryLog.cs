/*
 * Packs one secondary log reading into a fixed byte array for a view, and has no reader of its
 * own. Serialize fills the record in one forward pass. It writes the time stamp first and then the
 * twelve counters, moving a running index along as it goes.
 */
using System;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The 64-byte record that SecondaryHistLog reads: a 16-byte SystemTime followed by twelve
    /// 4-byte values at offsets 16 through 60.
    /// </summary>
    [CLSCompliant(false)]
    public class LatestSecondaryLog : IEntity
    {
        public const int Length = 64;
        public SystemTime TimeStamp;
        public UInt32 MeasuredTorchVoltage;
        public UInt32 MeasuredCurrent;
        public UInt32 MeasuredTorchResistance;
        public UInt32 MeasuredCableVoltage;
        public UInt32 MeasuredCableResistance;
        public UInt32 PassFail;
        public UInt32 InductanceCompVoltsErr;
        public UInt32 InductanceCompRamprate;
        public UInt32 DacCalLowCurrent;
        public UInt32 DacCalHighCurrent;
        public UInt32 DacCalLowDacTicks;
        public UInt32 DacCalHighDacTicks;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;
            // The order of this array is the order on the wire. MeasuredTorchVoltage lands at 16,
            // and DacCalHighDacTicks lands at 16 + 11 × 4 = 60. Reordering these entries moves the
            // fields.
            UInt32[] values = { MeasuredTorchVoltage, MeasuredCurrent, MeasuredTorchResistance, MeasuredCableVoltage,
                                MeasuredCableResistance, PassFail, InductanceCompVoltsErr, InductanceCompRamprate,
                                DacCalLowCurrent, DacCalHighCurrent, DacCalLowDacTicks, DacCalHighDacTicks };

            // Only SystemTime.Length bytes of the stamp are copied. The arithmetic 16 + 12 × 4 =
            // 64 fills Length exactly, and each value is in the machine's byte order.
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, data, index, SystemTime.Length); index += SystemTime.Length;
            foreach (UInt32 value in values)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, index, sizeof(UInt32)); index += sizeof(UInt32);
            }

            return data;
        }
    }
}
