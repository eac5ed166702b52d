/*
 * Converts a secondary-circuit log record to and from a fixed 40-byte layout. Serialize and
 * Deserialize visit the fields in the same order, which is the declaration order: a 16-byte
 * SystemTime timestamp followed by twelve 2-byte unsigned values. Any field added or moved has to
 * change in both methods and in Length.
 */
using System;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	/// <summary>
	/// Public ushort fields are not CLS-compliant, so the class is marked as such.
	/// </summary>
	[CLSCompliant(false)]
	public class SecondaryLogConfigOnly : IEntity
	{
		/// <summary>
		/// 40 is 16 bytes of timestamp plus twelve 2-byte fields (24 bytes).
		/// </summary>
		public const int	Length = 40;

		public SystemTime	TimeStamp;
		public ushort		TorchID;
		public ushort		TorchResistance;
		public ushort		SecondaryLength;
		public ushort		MeasuredTorchVolts;
		public ushort		MeasuredTorchResistance;
		public ushort		MeasuredSecondaryVolts;
		public ushort		MeasuredSecondaryAmps;
		public ushort		MeasuredSecondaryResistance;
		public ushort		SecondaryResistance;
		public ushort		SecondaryInductance;
		public ushort		MeasuredSecondaryInductance;
		public ushort		PassFail;

		public byte[] Serialize()
		{
			int offset = 0;
			byte[] result = new byte[Length];

			// The timestamp takes bytes 0 to 15, so TorchID starts at offset 16.
			Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, result, offset, 16);				offset += 16;
			Buffer.BlockCopy(BitConverter.GetBytes(TorchID), 0, result, offset, 2);			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(TorchResistance), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(SecondaryLength), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredTorchVolts), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredTorchResistance), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryVolts), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryAmps), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryResistance), 0, result, offset, 2);	offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(SecondaryResistance), 0, result, offset, 2);		offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(SecondaryInductance), 0, result, offset, 2);		offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(MeasuredSecondaryInductance), 0, result, offset, 2);	offset += 2;
			// PassFail is the last field, at offsets 38 and 39, which fills the buffer exactly.
			Buffer.BlockCopy(BitConverter.GetBytes(PassFail), 0, result, offset, 2);
			
			return result;
		}

		/// <summary>
		/// Reads the same offsets Serialize writes, so data must hold at least 40 bytes or
		/// BitConverter throws.
		/// </summary>
		public static SecondaryLogConfigOnly Deserialize(byte[] data)
		{
			SecondaryLogConfigOnly returnValue = new SecondaryLogConfigOnly();
 
			int offset = 0;

			// The SystemTime constructor reads its 16 bytes starting at offset.
			returnValue.TimeStamp = new SystemTime(data, offset); offset += 16;
			returnValue.TorchID = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.TorchResistance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.SecondaryLength = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredTorchVolts = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredTorchResistance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredSecondaryVolts = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredSecondaryAmps = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredSecondaryResistance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.SecondaryResistance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.SecondaryInductance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.MeasuredSecondaryInductance = BitConverter.ToUInt16(data, offset); offset += 2;
			returnValue.PassFail = BitConverter.ToUInt16(data, offset);				

			return returnValue;
		}
	
	}

}
