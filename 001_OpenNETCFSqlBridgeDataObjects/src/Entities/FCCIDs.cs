/*
 * Packs an index and a text ID into a fixed 52-byte record and reads it back: two bytes for
 * IndexID, then up to 50 bytes of UTF-16 text.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class FCCIDs : IEntity
	{
		public const int Length = 52;
		public short IndexID;
		public string IDBlob;
		
		public byte[] Serialize()
		{
			byte[] bytes = new byte[Length];
			int offset = 0;

			System.Buffer.BlockCopy(BitConverter.GetBytes(this.IndexID), 0, bytes, offset, 2);
            offset += 2;

            // Fifty bytes hold 25 UTF-16 characters, and shorter text leaves trailing zero bytes.
            byte[] temp = Encoding.Unicode.GetBytes(this.IDBlob);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 50) ? temp.Length : 50);

			return bytes;
		}
		
		public static FCCIDs Deserialize(byte[] data)
		{
			FCCIDs item = new FCCIDs();
            int offset = 0;

            item.IndexID = BitConverter.ToInt16(data, offset);
            offset += 2;

            // Always decodes all 50 bytes, so padding comes back as null characters.
            item.IDBlob = System.Text.Encoding.Unicode.GetString(data, offset, 50);

            return item;
		}
	}
}
