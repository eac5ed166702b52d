/*
 * Converts a spool ID and wire weight to and from a 4-byte record. SpoolID takes bytes 0 and 1 and
 * Wire_Weight bytes 2 and 3, in machine byte order.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	[CLSCompliant(false)]
	public class WireWeight : IEntity
	{
		public const int Length = 4;

		public ushort SpoolID;
		public ushort Wire_Weight;

		public byte[] Serialize()
		{
			byte[] returnValue = new byte[Length];
			int offset = 0;

			Buffer.BlockCopy(BitConverter.GetBytes(SpoolID), 0, returnValue, offset, 2);
			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(Wire_Weight), 0, returnValue, offset, 2);

			return returnValue;
		}

		/// <summary>
		/// Reads the same two offsets that Serialize writes, so data must be at least 4 bytes long.
		/// </summary>
		public static WireWeight Deserialize(byte[] data)
		{
			WireWeight returnValue = new WireWeight();

			int offset = 0;

			returnValue.SpoolID = BitConverter.ToUInt16(data, offset);		offset += 2;
			returnValue.Wire_Weight = BitConverter.ToUInt16(data, offset);

			return returnValue;
		}

	}
}
