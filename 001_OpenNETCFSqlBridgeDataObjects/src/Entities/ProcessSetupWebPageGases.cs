using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 38-byte record: a 2-byte gas ID, a name of at most 30 ASCII bytes, then 6 bytes left
    /// zero (the layout of SelectedGases).
    /// </summary>
    public class ProcessSetupWebPageGases : IEntity
    {
        public const int Length = 38;

        public Int16 GasID;
        public string GasName;

        public byte[] Serialize()
        {
            var bytes = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(GasID), 0, bytes, offset, sizeof(Int16));
            offset += sizeof(Int16);

            // Names longer than 30 bytes are cut at 30; the rest of the field stays zero.
            var tmp = Encoding.ASCII.GetBytes(GasName);
            Buffer.BlockCopy(tmp, 0, bytes, offset, tmp.Length <= 30 ? tmp.Length : 30);

            return bytes;
        }
    }
}
