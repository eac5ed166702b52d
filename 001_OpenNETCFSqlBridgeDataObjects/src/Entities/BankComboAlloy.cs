using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Two-byte record holding the alloy selected for a bank combo.
    /// </summary>
    [CLSCompliant(false)]
    public class BankComboAlloy
    {
        public const int Length = 2;

        public UInt16 AlloySelect;

        public static BankComboAlloy Deserialize(byte[] data)
        {
            BankComboAlloy rec = new BankComboAlloy();
            rec.AlloySelect = BitConverter.ToUInt16(data, 0);
            return rec;
        }
    }
}
