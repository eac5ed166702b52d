using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Eight-byte record: the bank number, the active weld file, the dual non-active weld file
    /// (both left untouched) and the enable value for every other weld file, 2 bytes each.
    /// </summary>
    public class DualAllEnables
    {
        public const int Length = 8;

        public short BankNumberID;
        public short ActiveWeldFile;
        public short DualNonActiveWeldFile;
        public short Enables;

        public static DualAllEnables Deserialize(byte[] data)
        {
            DualAllEnables rec = new DualAllEnables();
            rec.BankNumberID = BitConverter.ToInt16(data, 0);
            rec.ActiveWeldFile = BitConverter.ToInt16(data, 2);
            rec.DualNonActiveWeldFile = BitConverter.ToInt16(data, 4);
            rec.Enables = BitConverter.ToInt16(data, 6);
            return rec;
        }
    }
}
