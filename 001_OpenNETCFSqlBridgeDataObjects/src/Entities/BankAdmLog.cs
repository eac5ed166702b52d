/*
 * Converts a bank activity record to and from a fixed 78-byte layout. Serialize and Deserialize
 * walk the fields in the same order with the same widths, so the two methods must change together.
 */
using System;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	internal class BankAdmLog : IEntity
	{
		/// <summary>
		/// 78 is made up of three 16-byte SystemTime fields (48 bytes), a 4-byte slot for BankID,
		/// five 4-byte counters (20 bytes), two 2-byte counts (4 bytes) and a 2-byte NumErrors.
		/// </summary>
		public const int	Length = 78;

		public SystemTime	TimeStamp;
		public SystemTime	TimeEnded;
		public ushort		BankID;
		public uint			WeldTime;
		public uint			WireUsed;
		public uint			IdleTime;
		public uint			Utilization;
		public uint			Welds;
		public ushort		Parts;
		public ushort		WeldsPerPart;
		public SystemTime	ErrorTime;
		public ushort		NumErrors;

		public byte[] Serialize()
		{
			byte[] returnValue = new byte[Length];
			int offset = 0;

			Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, returnValue, offset, 16);				offset += 16;
			Buffer.BlockCopy(TimeEnded.ToByteArray(), 0, returnValue, offset, 16);				offset += 16;

			// BankID is 2 bytes wide but gets a 4-byte slot. Bytes 34 and 35 stay zero, and
			// WeldTime starts at offset 36.
			Buffer.BlockCopy(BitConverter.GetBytes(BankID), 0, returnValue, offset, 2);			offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(WeldTime), 0, returnValue, offset, 4);		offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(WireUsed), 0, returnValue, offset, 4);		offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(IdleTime), 0, returnValue, offset, 4);		offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(Utilization), 0, returnValue, offset, 4);	offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(Welds), 0, returnValue, offset, 4);			offset += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(Parts), 0, returnValue, offset, 2);			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(WeldsPerPart), 0, returnValue, offset, 2);	offset += 2;
			Buffer.BlockCopy(ErrorTime.ToByteArray(), 0, returnValue, offset, 16);				offset += 16;
			Buffer.BlockCopy(BitConverter.GetBytes(NumErrors), 0, returnValue, offset, 2);

			return returnValue;
		}

		public static BankAdmLog Deserialize(byte[] data)
		{
			int offset = 0;
			BankAdmLog returnValue = new BankAdmLog();

			returnValue.TimeStamp = new SystemTime(data, offset); offset += 16;
			returnValue.TimeEnded = new SystemTime(data, offset); offset += 16;
			// Skips the same two bytes after BankID that Serialize leaves empty, so the fields
			// after it line up.
			returnValue.BankID = BitConverter.ToUInt16(data, offset); offset += 4;
			returnValue.WeldTime = BitConverter.ToUInt32(data, offset); offset += 4;
			returnValue.WireUsed = BitConverter.ToUInt32(data, offset); offset += 4;
			returnValue.IdleTime = BitConverter.ToUInt32(data, offset); offset += 4;
			returnValue.Utilization = BitConverter.ToUInt32(data, offset); offset += 4;
			returnValue.Welds = BitConverter.ToUInt32(data, offset); offset += 4;
			returnValue.Parts = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.WeldsPerPart = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.ErrorTime = new SystemTime(data, offset); offset += 16;
			// NumErrors sits at offsets 76 and 77, so data must be at least 78 bytes long.
			returnValue.NumErrors = BitConverter.ToUInt16(data, offset);					

			return returnValue;
		}
	}
}
