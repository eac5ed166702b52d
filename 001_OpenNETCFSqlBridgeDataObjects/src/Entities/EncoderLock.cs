using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Four-byte record: the bank config ID, then the encoder lock status.
    /// </summary>
    [CLSCompliant(false)]
    public class EncoderLock
    {
        public const int Length = 4;

        public short BankConfIDent;
        public ushort EncoderLockStatus;

        public static EncoderLock Deserialize(byte[] data)
        {
            EncoderLock rec = new EncoderLock();
            rec.BankConfIDent = BitConverter.ToInt16(data, 0);
            rec.EncoderLockStatus = BitConverter.ToUInt16(data, 2);
            return rec;
        }
    }
}
