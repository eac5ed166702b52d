using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Four-byte record: the bank config ID, then the error enable flag.
    /// </summary>
    [CLSCompliant(false)]
    public class ErrorEnables
    {
        public const int Length = 4;

        public short BankConfIDent;
        public ushort ErrorEnable;

        public static ErrorEnables Deserialize(byte[] data)
        {
            ErrorEnables rec = new ErrorEnables();
            rec.BankConfIDent = BitConverter.ToInt16(data, 0);
            rec.ErrorEnable = BitConverter.ToUInt16(data, 2);
            return rec;
        }
    }
}
