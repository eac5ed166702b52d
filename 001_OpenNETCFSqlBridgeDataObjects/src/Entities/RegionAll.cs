using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 30-byte RegionConfig record: five 16-bit fields in the order GetRegionAll selects them
    /// (metric, ceprogram, scaling, language, selected), then up to 20 UTF-8 bytes of the region
    /// name, zero-padded.
    /// </summary>
    public class RegionAll : IEntity
    {
        public const int Length = 30;

        public short metric;
        public short ceprogram;
        public short scaling;
        public short language;
        public short selected;
        public string region;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(metric), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(ceprogram), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(scaling), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(language), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(selected), 0, data, index, 2);
            index += 2;

            byte[] name = Encoding.UTF8.GetBytes(region);
            // Only the first 20 encoded bytes are kept; a shorter name is padded with zeros.
            Buffer.BlockCopy(name, 0, data, index, name.Length <= 20 ? name.Length : 20);

            return data;
        }
    }
}
