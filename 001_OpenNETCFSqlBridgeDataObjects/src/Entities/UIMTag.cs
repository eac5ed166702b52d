/*
 * Converts a weld file id and a short ASCII name to and from a 12-byte block. The id is in bytes
 * 0–1 and the name is in bytes 2–11.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class UIMTag : IEntity
    {
        /// <summary>
        /// 2 bytes of id plus a 10-byte name field.
        /// </summary>
        public const int Length = 12;

        public short WeldFileID;
        public string UIMInfoName;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] blob = new byte[UIMTag.Length];
            int index = 0;
			Buffer.BlockCopy(BitConverter.GetBytes(WeldFileID), 0, blob, index, 2);
			index += 2;
			byte[] uimInfoBytes = Encoding.ASCII.GetBytes(UIMInfoName);
			// At most 8 ASCII bytes are written, so bytes 10–11 always stay zero.
			Buffer.BlockCopy(uimInfoBytes, 0, blob, index, uimInfoBytes.Length <= 8 ? uimInfoBytes.Length : 8);
			index += 10;
			return blob;
        }

		public static UIMTag Deserialize(byte[] data)
		{
			UIMTag uimTag = new UIMTag();
			int index = 0;

			uimTag.WeldFileID = BitConverter.ToInt16(data, index);
            index += 2;
			// Byte 11 of the passed array is set to 0, which changes the caller's buffer, so the
			// decoded name always ends in NUL.
			data[11] = 0;
			// All 10 bytes from offset 2 are decoded, and trailing NULs are kept in the string.
			uimTag.UIMInfoName = Encoding.ASCII.GetString(data, index, 10);
			index += 10;

			return uimTag;
		}

        #endregion
    }
}
