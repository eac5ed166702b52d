/*
 * Serializes a weld number, a configuration ID and up to 8 ASCII bytes of ShortName into a fixed
 * 24-byte record. The layout is offsets 0-1, then 2-3, then 4-11.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class WeldListTagDescAll : IEntity
	{
		public const int Length = 24;

		public string ShortName;
		public short WeldNumber;
		public short WeldConfigID;

		public byte[] Serialize()
		{
			byte[] bytes = new byte[Length];

			int offSet = 0;
			System.Buffer.BlockCopy(BitConverter.GetBytes(WeldNumber), 0, bytes, offSet, 2);
			offSet += 2;
			System.Buffer.BlockCopy(BitConverter.GetBytes(WeldConfigID), 0, bytes, offSet, 2);
			offSet += 2;
			byte[] shortName = System.Text.Encoding.ASCII.GetBytes(ShortName);
            // Names longer than 8 bytes are cut to 8. Bytes 12-23, and any unused name bytes, stay
            // zero. A null ShortName throws before this copy.
            System.Buffer.BlockCopy(shortName, 0, bytes, offSet, shortName.Length <= 8 ? shortName.Length : 8);
			
			return bytes;
		}
	}
}
