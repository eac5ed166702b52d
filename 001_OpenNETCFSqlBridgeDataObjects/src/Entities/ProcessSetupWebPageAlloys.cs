using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 22-byte record: alloy ID, wire type ID and alloy index (2 bytes each), then a 16-byte
    /// tag field of which at most 15 bytes are used (the name field of SelectedWireAlloys).
    /// </summary>
    public class ProcessSetupWebPageAlloys : IEntity
    {
        public const int Length = 22;

        public short WireAlloyID;
        public short WireTypeID;
        public short WireAlloyIndex;
        public string AlloyTag;

        public byte[] Serialize()
        {
            byte[] returnValue = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(WireAlloyID), 0, returnValue, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireTypeID), 0, returnValue, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireAlloyIndex), 0, returnValue, offset, 2);
            offset += 2;

            // At most 15 tag bytes are copied, so the field always ends in a zero byte.
            byte[] tagText = Encoding.ASCII.GetBytes(AlloyTag);
            Buffer.BlockCopy(tagText, 0, returnValue, offset, (tagText.Length <= 15) ? tagText.Length : 15);

            return returnValue;
        }
    }
}
