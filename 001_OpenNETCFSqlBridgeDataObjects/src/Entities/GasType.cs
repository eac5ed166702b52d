using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 6-byte record like WireType: 1 ID byte, up to 4 ASCII bytes of the gas tag, then zero padding.
    /// </summary>
    public class GasType : IEntity
    {
        public const int Length = 6;

        public string Name;
        public byte GasTypeID;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            data[0] = GasTypeID;

            byte[] name = Encoding.ASCII.GetBytes(Name);
            // Names longer than 4 bytes are cut to 4; the last byte always stays zero.
            Buffer.BlockCopy(name, 0, data, 1, name.Length <= 4 ? name.Length : 4);

            return data;
        }
    }
}
