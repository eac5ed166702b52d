using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// One bank combo: eight UInt16 fields take 16 bytes, then an 8-byte ASCII tag and one
    /// terminator byte, 25 in all (the field order of SetsBankCombo).
    /// </summary>
    [CLSCompliant(false)]
    public class BankCombo : IEntity
    {
        public const int Length = 25;

        public UInt16 BankNumber;
        public UInt16 ComboNumber;
        public UInt16 CombinationID;
        public UInt16 VoltageOrTrim;
        public UInt16 InductOrSharparc;
        public UInt16 WfsOrCurrent;
        public UInt16 AlloySelect;
        public UInt16 WireWeight;
        public String WeldTag;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(BankNumber), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(ComboNumber), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(CombinationID), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(VoltageOrTrim), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(InductOrSharparc), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(WfsOrCurrent), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(AlloySelect), 0, data, index, 2);
            index += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(WireWeight), 0, data, index, 2);
            index += sizeof(UInt16);

            // The tag is cut to 8 bytes; byte 24 always stays zero as its terminator.
            byte[] tag = Encoding.ASCII.GetBytes(WeldTag);
            Buffer.BlockCopy(tag, 0, data, index, tag.Length <= 8 ? tag.Length : 8);

            return data;
        }
    }
}
