using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The 18-byte WeldCableConfig record, of which only the first two fields are read: the new
    /// bank number (bytes 0-1) and the torch ID (bytes 2-3).
    /// </summary>
    [CLSCompliant(false)]
    public class OtherTorchID
    {
        public const int Length = 18;

        public UInt16 BankNumber;
        public UInt16 TorchID;

        public static OtherTorchID Deserialize(byte[] data)
        {
            OtherTorchID rec = new OtherTorchID();
            rec.BankNumber = BitConverter.ToUInt16(data, 0);
            rec.TorchID = BitConverter.ToUInt16(data, 2);
            return rec;
        }
    }
}
