using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The 2-byte record that SetRegion and SetRegionSet read from the view: the selected flag.
    /// </summary>
    public class Region : IEntity
    {
        public const int Length = 2;

        public Int16 selected;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(this.selected), 0, data, 0, sizeof(Int16));
            return data;
        }

        public static Region Deserialize(byte[] data)
        {
            Region item = new Region();
            item.selected = BitConverter.ToInt16(data, 0);
            return item;
        }
    }
}
