/*
 * Packs author, date and two descriptions into a fixed 268-byte block. Each field has its own
 * slot, and any slot bytes left unwritten stay zero.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class CustomProgramInformation : IEntity
    {
        /// <summary>
        /// The slots are author 32 bytes, date 16, short description 20 and long description 200,
        /// for 268 in total.
        /// </summary>
        public const int Length = 32+16+20+200;

        public string Author;
        public SystemTime Date;
        public string ShortDescription;
        public string LongDescriptionBlob;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] blob = new byte[CustomProgramInformation.Length];
            int index = 0;
			byte[] authorBytes = System.Text.Encoding.ASCII.GetBytes(Author);
			// At most 29 ASCII bytes go into the 32-byte author slot, so a 40-character author is
			// cut to 29.
			Buffer.BlockCopy(authorBytes, 0, blob, index, authorBytes.Length <= 29 ? authorBytes.Length : 29);
			index += 32;
			Buffer.BlockCopy(Date.ToByteArray(), 0, blob, index, 16);
			index += 16;
			byte[] shortDescBytes = System.Text.Encoding.ASCII.GetBytes(ShortDescription);
			// At most 8 bytes go into the 20-byte slot at offset 48.
			Buffer.BlockCopy(shortDescBytes, 0, blob, index, shortDescBytes.Length <= 8 ? shortDescBytes.Length : 8);
			index += 20;
			byte[] longDescBytes = System.Text.Encoding.Unicode.GetBytes(LongDescriptionBlob);
			// The long description is UTF-16, so 200 bytes hold at most 100 characters, starting
			// at offset 68.
			Buffer.BlockCopy(longDescBytes, 0, blob, index, longDescBytes.Length <= 200 ? longDescBytes.Length : 200);
			return blob;
        }

        #endregion
    }
}
