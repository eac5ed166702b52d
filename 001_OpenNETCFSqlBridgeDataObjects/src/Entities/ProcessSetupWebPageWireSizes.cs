using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 22-byte record: a 2-byte ID, then a 20-byte name field of which at most 15 bytes are
    /// used (the layout of SelectedWireSizes).
    /// </summary>
    public class ProcessSetupWebPageWireSizes : IEntity
    {
        public const int Length = 22;

        public short WireSizeID;
        public string WireSizeName;

        public byte[] Serialize()
        {
            byte[] result = new byte[Length];
            int position = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(WireSizeID), 0, result, position, 2);
            position += 2;

            // At most 15 ASCII bytes of the name are copied; the rest of the field stays zero.
            byte[] temp = Encoding.ASCII.GetBytes(WireSizeName);
            Buffer.BlockCopy(temp, 0, result, position, (temp.Length <= 15) ? temp.Length : 15);

            return result;
        }
    }
}
