/*
 * Packs one Int16 combination number into a 4-byte record, with bytes 2 and 3 left zero.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class WeldCombinationNumber : IEntity
	{
		public const int Length = 4;

		public short WeldComboNumber;

		public byte[] Serialize()
		{
			byte[] returnValue = new byte[Length];
			int offset = 0;

			// Only two bytes are copied, so the rest of the four-byte buffer keeps its zero fill.
			Buffer.BlockCopy(BitConverter.GetBytes(WeldComboNumber), 0, returnValue, offset, 2);

			return returnValue;
		}
	}
}
