/*
 * Packs process selection fields into a fixed 21-byte record: three single-byte fields, a spare
 * byte, three two-byte values, then an ASCII description.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	internal class ProcessInfo : IEntity
	{
        private const int Length = 21;

        public byte WireType;
        public byte WireSize;
        public byte Gas;
        public byte Spare;
        public ushort AlloyIndex;
        public ushort FixedRefNumber;
        public ushort ProcessNameID;
        public string ShortDescription;
		
		public byte[] Serialize()
		{
            int offset = 0;
            byte[] data = new byte[Length];

            //WireType
            Buffer.BlockCopy(BitConverter.GetBytes((short)WireType), 0, data, offset, 1);
            offset += 1;

            //WireSize
            Buffer.BlockCopy(BitConverter.GetBytes((short)WireSize), 0, data, offset, 1);
            offset += 1;

            //Gas
            Buffer.BlockCopy(BitConverter.GetBytes((short)Gas), 0, data, offset, 1);
            offset += 1;

            //Spare, aligns two bytes
            offset += 1;

			//AlloyIndex
            Buffer.BlockCopy(BitConverter.GetBytes(AlloyIndex), 0, data, offset, 2);
            offset += 2;

			//FixedRefNumber
            Buffer.BlockCopy(BitConverter.GetBytes(FixedRefNumber), 0, data, offset, 2);
            offset += 2;

			//ProcessNameID
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessNameID), 0, data, offset, 2);
            offset += 2;

			//ShortDescription
            byte[] descBytes = Encoding.ASCII.GetBytes(ShortDescription);
            // The description gets at most 8 ASCII bytes, starting at offset 10. Non-ASCII
            // characters become '?', and bytes 18 to 20 stay zero.
            Buffer.BlockCopy(descBytes, 0, data, offset, (descBytes.Length <= 8 ? descBytes.Length : 8));
            offset += 9;

			return data;
		}
	}
}
