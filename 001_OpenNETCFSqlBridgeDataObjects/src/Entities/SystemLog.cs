/*
 * Converts a system log entry to and from a fixed 284-byte layout. The layout is a 16-byte
 * SystemTime at offset 0, then four Int16 fields at offsets 16, 18, 20 and 22, then 260 bytes of
 * UTF-16 text starting at offset 24. Serialize and Deserialize walk the same offsets in the same
 * order, so changing the layout in one method requires the same change in the other.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class SystemLog : IEntity
	{
		/// <summary>
		/// The total is 16 time bytes plus 4 × 2 field bytes plus 260 text bytes, which gives 284.
		/// </summary>
		public const int Length = 284;

		public Win32.SystemTime TimeStamp;
		public Int16 BankNumber;
		public Int16 WeldFileNumber;
		public Int16 SequenceState;
		public Int16 SystemLogType;
		public string SystemDataBlob;

		public byte[] Serialize()
		{
			byte[] data = new byte[SystemLog.Length];

			int offset = 0;
			Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, data, offset, 16);
			offset += 16;
			Buffer.BlockCopy(
				BitConverter.GetBytes(this.BankNumber),
				0,
				data,
				offset,
				2);
			offset += 2;
			Buffer.BlockCopy(
				BitConverter.GetBytes(this.WeldFileNumber),
				0,
				data,
				offset,
				2);
			offset += 2;
			Buffer.BlockCopy(
				BitConverter.GetBytes(this.SequenceState), 
				0, 
				data, 
				offset, 
				2);
			offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.SystemLogType), 0, data, offset, 2);
			offset += 2;
			byte[] s;
			// A null SystemDataBlob makes Encoding.Unicode.GetBytes throw ArgumentNullException.
			s = Encoding.Unicode.GetBytes(this.SystemDataBlob);
			// Text longer than 260 bytes (130 UTF-16 characters) is cut off at that point; shorter
			// text leaves the remaining bytes at zero from the new array.
			Buffer.BlockCopy(s, 0, data, offset, s.Length <= 260 ? s.Length : 260);
			return data;
		}

		public static SystemLog Deserialize(byte[] data)
		{
			SystemLog item = new SystemLog();

			int offset = 0;
			item.TimeStamp = new OpenNETCF.Win32.SystemTime(data, offset);
			offset += 16;
			item.BankNumber = BitConverter.ToInt16(data, offset);
			offset += 2;
			item.WeldFileNumber = BitConverter.ToInt16(data, offset);
			offset += 2;
			item.SequenceState = BitConverter.ToInt16(data, offset);
			offset += 2;
			item.SystemLogType = BitConverter.ToInt16(data, offset);
			offset += 2;
			// All 260 bytes are always decoded, so zero padding comes back as trailing '\0'
			// characters in the string.
			item.SystemDataBlob = Encoding.Unicode.GetString(data, offset, 260);
			return item;
		}
	}
}
