using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 24-byte record: bank ID and combo number (2 bytes each), combo ID (4 bytes, as in
    /// BankComboCustomProcessInfo), volts or trim, inductance or sharparc and alloy index (2 bytes
    /// each), then a 10-byte ASCII name area (as in BankComboUIMTag).
    /// </summary>
    public class BankComboProcessInfo
    {
        public const int Length = 24;

        public Int16 BankID;
        public Int16 ComboNumber;
        public Int32 ComboID;
        public Int16 Volts_or_Trim;
        public Int16 Inductance_or_Sharparc;
        public Int16 AlloyIndex;
        public String UIMInfoName;

        public static BankComboProcessInfo Deserialize(Byte[] data)
        {
            BankComboProcessInfo rec = new BankComboProcessInfo();
            Int32 offset = 0;

            rec.BankID = BitConverter.ToInt16(data, offset); offset += 2;
            rec.ComboNumber = BitConverter.ToInt16(data, offset); offset += 2;
            rec.ComboID = BitConverter.ToInt32(data, offset); offset += 4;
            rec.Volts_or_Trim = BitConverter.ToInt16(data, offset); offset += 2;
            rec.Inductance_or_Sharparc = BitConverter.ToInt16(data, offset); offset += 2;
            rec.AlloyIndex = BitConverter.ToInt16(data, offset); offset += 2;

            // The name keeps its trailing zero characters; the caller trims them.
            rec.UIMInfoName = Encoding.ASCII.GetString(data, offset, 10);

            return rec;
        }
    }
}
