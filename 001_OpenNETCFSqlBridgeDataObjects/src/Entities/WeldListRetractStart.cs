/*
 * Packs the single RetractStart short into a 2-byte array in BitConverter byte order. WeldList
 * uses the same encoding for this field.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	class WeldListRetractStart : IEntity
	{
		public static readonly int Length = 2;

		public short RetractStart;

		public WeldListRetractStart() { }
		
		public byte[] Serialize()
		{
			// serialize retract start into a byte array
            byte[] dataBytes = new byte[Length];
			int position = 0;
			// write RetractStart
            Buffer.BlockCopy(BitConverter.GetBytes(this.RetractStart), 0, dataBytes, position, 2);
			position += 2;
			
			return dataBytes;
		}
	}
}
