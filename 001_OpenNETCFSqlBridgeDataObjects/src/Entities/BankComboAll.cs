using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 32-byte record of one bank combo: ten Int16 fields (20 bytes), an 8-byte ASCII name,
    /// 2 padding bytes, then the burnback time (the name and padding as in SmallFile).
    /// </summary>
    public class BankComboAll : IEntity
    {
        public const int Length = 32;

        public short BankNumber;
        public short ComboNumber;
        public short ComboID;
        public short VoltsOrTrim;
        public short IndOrSA;
        public short WfsOrAmps;
        public short Alloy;
        public short WireWeight;
        public short RunInWFS;
        public short AdaptiveOnOff;
        public string Name;
        public short BurnbackTime;

        public byte[] Serialize()
        {
            int offset = 0;
            byte[] data = new byte[Length];

            Buffer.BlockCopy(BitConverter.GetBytes(BankNumber), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboNumber), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltsOrTrim), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(IndOrSA), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WfsOrAmps), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Alloy), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireWeight), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RunInWFS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(AdaptiveOnOff), 0, data, offset, 2);
            offset += 2;

            // Name, pad with 0, up to 8 bytes, then two bytes to keep the next field aligned.
            byte[] nameBytes = Encoding.ASCII.GetBytes(Name);
            Buffer.BlockCopy(nameBytes, 0, data, offset, (nameBytes.Length <= 8 ? nameBytes.Length : 8));
            offset += 8 + 2;

            Buffer.BlockCopy(BitConverter.GetBytes(BurnbackTime), 0, data, offset, 2);

            return data;
        }
    }
}
