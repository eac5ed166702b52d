/*
 * Converts spool usage data to and from a fixed 34-byte layout: three 16-bit fields, two padding
 * bytes, a 32-bit inches count, two 16-bit pound counts, a SystemTime and a 16-bit warning level.
 * Serialize and Deserialize walk the same offsets, so any field change must be made in both.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	[CLSCompliant(false)]
	public class SpoolData : IEntity
	{
		/// <summary>
		/// Offsets: SpoolID 0, BankID 2, SpoolWeight 4, padding 6, InchesUsed 8, PoundsUsed 12,
		/// PoundsRemaining 14, NewSpool 16, and WireLowWarningLevelPounds 32 when SystemTime is 16
		/// bytes, ending at 34.
		/// </summary>
		public const int Length = 34;

		public UInt16				SpoolID;
		public Int16				BankID;
		public UInt16			    SpoolWeight;
		public UInt32			    InchesUsed;
		public UInt16			    PoundsUsed;
		public UInt16			    PoundsRemaining;
		public SystemTime			NewSpool;
		public UInt16			    WireLowWarningLevelPounds;

		#region IEntity Members

		public byte[] Serialize()
		{
			int index = 0;
			byte[] data = new byte[Length];

			Buffer.BlockCopy(BitConverter.GetBytes(this.SpoolID), 0, data, index, sizeof(UInt16)); index += sizeof(UInt16);
			Buffer.BlockCopy(BitConverter.GetBytes(this.BankID), 0, data, index, sizeof(Int16)); index += sizeof(Int16);
			Buffer.BlockCopy(BitConverter.GetBytes(this.SpoolWeight), 0, data, index, sizeof(Int16)); index += sizeof(UInt16);
			// The two skipped bytes stay zero from the new array and put InchesUsed at offset 8, a
			// multiple of 4.
			index += sizeof(UInt16);	// Padding
			Buffer.BlockCopy(BitConverter.GetBytes(this.InchesUsed), 0, data, index, sizeof(UInt32)); index += sizeof(UInt32);
			Buffer.BlockCopy(BitConverter.GetBytes(this.PoundsUsed), 0, data, index, sizeof(UInt16)); index += sizeof(UInt16);
			Buffer.BlockCopy(BitConverter.GetBytes(this.PoundsRemaining), 0, data, index, sizeof(UInt16)); index += sizeof(UInt16);
			Buffer.BlockCopy(this.NewSpool.ToByteArray(), 0, data, index, SystemTime.Length); index += SystemTime.Length;
			Buffer.BlockCopy(BitConverter.GetBytes(this.WireLowWarningLevelPounds), 0, data, index, sizeof(UInt16));

			return data;
		}

		public static SpoolData Deserialize(byte[] data)
		{
			SpoolData SpoolData = new SpoolData();

			int index = 0;
			SpoolData.SpoolID = BitConverter.ToUInt16(data, index); index += sizeof(UInt16);
			SpoolData.BankID = BitConverter.ToInt16(data, index); index += sizeof(Int16);
			SpoolData.SpoolWeight = BitConverter.ToUInt16(data, index); index += sizeof(UInt16);
			// The padding is skipped, not read, so its contents never reach the object.
			index += sizeof(UInt16);	// Padding
			SpoolData.InchesUsed = BitConverter.ToUInt32(data, index); index += sizeof(UInt32);
			SpoolData.PoundsUsed = BitConverter.ToUInt16(data, index); index += sizeof(UInt16);
			SpoolData.PoundsRemaining = BitConverter.ToUInt16(data, index); index += sizeof(UInt16);
            SpoolData.NewSpool = new SystemTime(data, index); index += SystemTime.Length;
            SpoolData.WireLowWarningLevelPounds = BitConverter.ToUInt16(data, index);

			return SpoolData;
		}

		#endregion
	}
}
