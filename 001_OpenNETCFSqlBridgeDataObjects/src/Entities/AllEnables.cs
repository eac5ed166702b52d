using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Six-byte record: the bank number, the active weld file (left untouched) and the enable
    /// value for every other weld file, 2 bytes each.
    /// </summary>
    public class AllEnables
    {
        public const int Length = 6;

        public short BankNumberID;
        public short ActiveWeldFile;
        public short Enables;

        public static AllEnables Deserialize(byte[] data)
        {
            AllEnables rec = new AllEnables();
            rec.BankNumberID = BitConverter.ToInt16(data, 0);
            rec.ActiveWeldFile = BitConverter.ToInt16(data, 2);
            rec.Enables = BitConverter.ToInt16(data, 4);
            return rec;
        }
    }
}
