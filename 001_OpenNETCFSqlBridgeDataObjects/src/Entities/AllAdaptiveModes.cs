using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 24-byte record: process ID and adaptive mode ID (2 bytes each), then a 20-byte name
    /// field of which at most 15 bytes are used.
    /// </summary>
    public class AllAdaptiveModes : IEntity
    {
        public const int Length = 24;

        public short ProcessIDent;
        public UInt16 AdaptiveModeID;
        public string Name;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ProcessIDent), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(AdaptiveModeID), 0, data, offset, 2);
            offset += 2;

            // The name is cut to 15 ASCII bytes, so the rest of the field stays zero.
            byte[] nameText = Encoding.ASCII.GetBytes(Name);
            Buffer.BlockCopy(nameText, 0, data, offset, (nameText.Length <= 15) ? nameText.Length : 15);

            return data;
        }
    }
}
