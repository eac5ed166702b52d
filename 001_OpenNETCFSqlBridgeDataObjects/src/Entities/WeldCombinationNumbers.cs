/*
 * Packs two SMALLINT numbers into a fixed 4-byte array, with WeldComboNumbers in bytes 0–1 and
 * WeldNumbers in bytes 2–3.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class WeldCombinationNumbers: IEntity
	{
		public const int Length = 4;
        public short WeldComboNumbers;// SMALLINT
        public short WeldNumbers;// SMALLINT

		public byte[] Serialize()
		{
			byte[] bytes = new byte[Length];
			int x = 0;
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(WeldComboNumbers), 0, bytes, x, 2);
			x += 2;
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(WeldNumbers), 0, bytes, x, 2);
			return bytes;
		}
	}
}
