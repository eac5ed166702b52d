/*
 * Serializes one weld number as a two-byte record in BitConverter's machine byte order.
 */
using System;
namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class LinkedWeldFiles : IEntity
	{
		public const int Length = 2;
		
		public short WeldNumber;

		public byte[] Serialize()
		{
			int offset = 0;
			byte[] data = new byte[Length];

			Buffer.BlockCopy(BitConverter.GetBytes(WeldNumber), 0, data, offset, 2);

			return data;
		}	
	}
}
