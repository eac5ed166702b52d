/*
 * Converts a bank number, combo number and adaptive status to and from a 6-byte record of three
 * UInt16 values at offsets 0, 2 and 4.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Marked non-CLS-compliant because its public fields are unsigned UInt16.
    /// </summary>
    [CLSCompliant(false)]
    public class WeldAdaptive : IEntity
    {
        public const int Length = 6;    // bytes;

        public UInt16 BankNumber;
        public UInt16 ComboNumber;
        public UInt16 AdaptiveStatus;

        #region IEntity Members
        public byte[] Serialize()
        {

            Int32 offset = 0;
            // A Length of 6 is exactly three two-byte fields, with no padding.
            Byte[] data = new Byte[WeldAdaptive.Length];

            Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.ComboNumber), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.AdaptiveStatus), 0, data, offset, 2);

            return data;
        }

        public static WeldAdaptive Deserialize(Byte[] data)
        {
            WeldAdaptive weldAdaptive = new WeldAdaptive();

            Int32 offset = 0;

            // Reads the same order Serialize writes; data shorter than 6 bytes makes BitConverter
            // throw.
            weldAdaptive.BankNumber = BitConverter.ToUInt16(data, offset); offset += 2;
            weldAdaptive.ComboNumber= BitConverter.ToUInt16(data, offset); offset += 2;
            weldAdaptive.AdaptiveStatus = BitConverter.ToUInt16(data, offset); offset += 2;

            return weldAdaptive;
        }
        #endregion
    }
}
