using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 12-byte record of six 16-bit fields in declaration order: the bank config ID, unit type,
    /// error enable, gun load length, gun load wire feed speed and encoder lock.
    /// </summary>
    [CLSCompliant(false)]
    public class BankConfig : IEntity
    {
        public const int Length = 12;

        public short BankConfIDent;
        public ushort UnitType;
        public ushort ErrorEnable;
        public ushort GunLoadLength;
        public ushort GunLoadWFS;
        public ushort EncoderLock;

        public byte[] Serialize()
        {
            int index = 0;
            byte[] data = new byte[Length];

            Buffer.BlockCopy(BitConverter.GetBytes(BankConfIDent), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(UnitType), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ErrorEnable), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(GunLoadLength), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(GunLoadWFS), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(EncoderLock), 0, data, index, 2);

            return data;
        }

        /// <summary>
        /// Reads the same 12-byte layout that Serialize writes.
        /// </summary>
        public static BankConfig Deserialize(byte[] data)
        {
            BankConfig res = new BankConfig();
            int index = 0;

            res.BankConfIDent = BitConverter.ToInt16(data, index);
            index += 2;
            res.UnitType = BitConverter.ToUInt16(data, index);
            index += 2;
            res.ErrorEnable = BitConverter.ToUInt16(data, index);
            index += 2;
            res.GunLoadLength = BitConverter.ToUInt16(data, index);
            index += 2;
            res.GunLoadWFS = BitConverter.ToUInt16(data, index);
            index += 2;
            res.EncoderLock = BitConverter.ToUInt16(data, index);

            return res;
        }
    }
}
