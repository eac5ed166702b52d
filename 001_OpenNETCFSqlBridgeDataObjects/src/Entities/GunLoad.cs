using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Six-byte record: the bank config ID, the gun load length and the gun load wire feed speed.
    /// </summary>
    [CLSCompliant(false)]
    public class GunLoad
    {
        public const int Length = 6;

        public short BankConfIDent;
        public ushort GunLoadLength;
        public ushort GunLoadWFS;

        public static GunLoad Deserialize(byte[] data)
        {
            GunLoad rec = new GunLoad();
            rec.BankConfIDent = BitConverter.ToInt16(data, 0);
            rec.GunLoadLength = BitConverter.ToUInt16(data, 2);
            rec.GunLoadWFS = BitConverter.ToUInt16(data, 4);
            return rec;
        }
    }
}
