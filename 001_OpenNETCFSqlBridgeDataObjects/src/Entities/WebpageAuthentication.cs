/*
 * Converts web page authentication settings to and from a 10-byte layout: two Int16 flags at
 * offsets 0 and 2, then up to 4 ASCII PIN bytes starting at offset 4. Bytes 8 and 9 are never
 * written by Serialize and stay zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class WebpageAuthentication : IEntity
	{
		public const int Length = 10;

		public Int16 authenticationenable;
		public Int16 autologoutenable;
		public string pinnumber;

		public byte[] Serialize()
		{
			byte[] data = new byte[WebpageAuthentication.Length];

			int offset = 0;
			Buffer.BlockCopy(
				BitConverter.GetBytes(this.authenticationenable),
				0,
				data,
				offset,
				2);
			offset += 2;
			Buffer.BlockCopy(
				BitConverter.GetBytes(this.autologoutenable),
				0,
				data,
				offset,
				2);
			offset += 2;
			byte[] s;
			// A null PIN makes Encoding.ASCII.GetBytes throw ArgumentNullException.
			s = Encoding.ASCII.GetBytes(this.pinnumber);
			// A PIN longer than 4 characters keeps only its first 4; for example, "12345" is
			// stored as "1234". A shorter PIN leaves zero bytes after it.
			Buffer.BlockCopy(s, 0, data, offset, s.Length <= 4 ? s.Length : 4);
			offset += 6;
			return data;
		}

		public static WebpageAuthentication Deserialize(byte[] data)
		{
			WebpageAuthentication item = new WebpageAuthentication();

			int offset = 0;
			item.authenticationenable = BitConverter.ToInt16(data, offset);
			offset += 2;
			item.autologoutenable = BitConverter.ToInt16(data, offset);
			offset += 2;
			data[9] = 0;
			// Exactly 4 bytes are always decoded, so a short PIN comes back with trailing '\0'
			// characters.
			item.pinnumber = Encoding.ASCII.GetString(data, offset, 4);
			offset += 6;
			return item;
		}
	}
}
