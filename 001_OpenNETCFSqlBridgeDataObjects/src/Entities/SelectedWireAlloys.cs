/*
 * Packs an alloy's ID and name into a fixed 18-byte record. The ID fills bytes 0 and 1, and bytes
 * 2 to 17 hold the name as ASCII, cut to 15 bytes and followed by zeros.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class SelectedWireAlloys : IEntity
	{
		public const int Length = 18;

		public short			AlloyID;
		public string		AlloyName;

		public byte[] Serialize()
		{
			byte[] returnValue = new byte[Length];
			int offset = 0;

			Buffer.BlockCopy(BitConverter.GetBytes(AlloyID), 0, returnValue, offset, 2);
			offset += 2;
			
			byte[] metalText = System.Text.Encoding.ASCII.GetBytes(AlloyName);
			// Copying at most 15 bytes into the 16-byte field leaves at least byte 17 zero, so the
			// name is always followed by a zero byte.
			Buffer.BlockCopy(metalText, 0, returnValue, offset, (metalText.Length <= 15) ? metalText.Length : 15);
			offset += 16;

			return returnValue;
		}
	}
}
