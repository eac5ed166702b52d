/*
 * Serializes one authentication row into a fixed 24-byte array: authenticationid in bytes 0–1,
 * selected in bytes 2–3, then the type text as UTF-8 from byte 4.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class WiFiAuthentication : IEntity
	{
		public const int Length = 24;
		public short authenticationid;			// SMALLINT
        public short selected;					// SMALLINT
		public string authenticationtype;		//  nvarchar(20)

		public byte[] Serialize()
		{
			byte[] bytes = new byte[Length];
			int x = 0;
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(authenticationid), 0, bytes, x, 2);
			x += 2;
            System.Buffer.BlockCopy(System.BitConverter.GetBytes(selected), 0, bytes, x, 2);
			x += 2;

			byte[] value_bytes = Encoding.UTF8.GetBytes(authenticationtype);
            // At most 20 bytes are copied. Shorter text leaves the remaining bytes zero, and 25
            // encoded bytes would keep only the first 20.
            System.Buffer.BlockCopy(value_bytes, 0, bytes, x, (value_bytes.Length <= 20) ? value_bytes.Length : 20);
			return bytes;

		}
	}
}
