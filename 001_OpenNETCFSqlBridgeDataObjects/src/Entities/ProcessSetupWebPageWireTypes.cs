using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 22-byte record: a 2-byte ID and the metal name in the remaining 20 bytes, of which at
    /// most 15 are used (the layout of AllValidWireTypes).
    /// </summary>
    public class ProcessSetupWebPageWireTypes : IEntity
    {
        public const int Length = 22;

        public short WireTypeID;
        public string MetalName;

        public byte[] Serialize()
        {
            byte[] returnValue = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(WireTypeID), 0, returnValue, offset, 2);
            offset += 2;

            // The name is cut to 15 ASCII bytes, so the rest of the 20-byte field stays zero.
            byte[] metalText = Encoding.ASCII.GetBytes(MetalName);
            Buffer.BlockCopy(metalText, 0, returnValue, offset, (metalText.Length <= 15) ? metalText.Length : 15);

            return returnValue;
        }
    }
}
