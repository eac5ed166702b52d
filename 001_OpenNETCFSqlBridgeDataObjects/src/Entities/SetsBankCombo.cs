/*
 * Turns a 29-byte record into a SetsBankCombo. Ten unsigned 16-bit values in machine byte order
 * fill offsets 0–19, and an 8-byte ASCII weld tag fills offsets 20–27.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The SetsBankCombo class represents a row in the Bank_Combo View of Sets_Banks 
    /// in the user database. 
    /// </summary>
    [System.CLSCompliantAttribute(false)]
    public class SetsBankCombo
    {
        #region Members

        /// <summary>
        /// 29 = ten two-byte numbers (20) + eight tag bytes + one byte at offset 28 that
        /// Deserialize sets to zero.
        /// </summary>
        public const int Length = 29;
        public UInt16 BankNumber;
        public UInt16 ComboNumber;
        public UInt16 CombinationID;
        public UInt16 VoltageOrTrim;
        public UInt16 InductOrSharparc;
        public UInt16 WfsOrCurrent;
        public UInt16 AlloySelect;
        public UInt16 RuninWFS;
        public UInt16 Adaptive;
        public UInt16 BurnbackTime;
        public String WeldTag;

        #endregion Members

        public static SetsBankCombo Deserialize(byte[] data)
        {
            SetsBankCombo bc = new SetsBankCombo();
            int index = 0;

            bc.BankNumber = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.ComboNumber = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.CombinationID = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.VoltageOrTrim = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.InductOrSharparc = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.WfsOrCurrent = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.AlloySelect = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.RuninWFS = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.Adaptive = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            bc.BurnbackTime = BitConverter.ToUInt16(data, index);
            index += sizeof(UInt16);

            // This writes into the caller's array, so the input is changed. An array shorter than
            // 29 bytes throws IndexOutOfRangeException here. Byte 28 lies just past the tag and is
            // not part of WeldTag.
            data[28] = 0;
            // GetString keeps any '\0' bytes, so a tag shorter than eight characters ends in null
            // characters.
            bc.WeldTag = Encoding.ASCII.GetString(data, index, 8);

            // Leaves index at 29, equal to Length.
            index += 9;

            return bc;

        }
    }
}
