using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Two-byte record holding the bank number that welds 9 and up move to.
    /// </summary>
    public class BankNumberChange
    {
        public const int Length = 2;

        public short BankNumber;

        public static BankNumberChange Deserialize(byte[] data)
        {
            BankNumberChange rec = new BankNumberChange();
            rec.BankNumber = BitConverter.ToInt16(data, 0);
            return rec;
        }
    }
}
