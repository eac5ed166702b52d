/*
 * Converts a pair of weld number and combo number to and from a 4-byte record.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldListComboNumberChange : IEntity
    {
        public const int Length = 4;

        public short WeldNumberID;
        public short ComboNumberID;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            // WeldNumberID sits at offset 0 and ComboNumberID at offset 2, in BitConverter's byte
            // order.
            Buffer.BlockCopy(BitConverter.GetBytes(WeldNumberID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboNumberID), 0, data, offset, 2);

            return data;
        }

        public static WeldListComboNumberChange Deserialize(byte[] data)
        {
            WeldListComboNumberChange ent = new WeldListComboNumberChange();

            int offset = 0;

            // Deserialize reads the same two offsets, so data shorter than 4 bytes makes ToInt16
            // throw.
            ent.WeldNumberID = BitConverter.ToInt16(data, offset); offset += 2;
            ent.ComboNumberID = BitConverter.ToInt16(data, offset);

            return ent;
        }
    }
}
