/*
 * Decodes a fixed history record: a SystemTime timestamp followed by twelve consecutive Int32
 * measurement and calibration values, all read in the machine's byte order.
 */
using System;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class SecondaryHistLog
	{
		/// <summary>
		/// With a 16-byte SystemTime, the timestamp plus twelve 4-byte fields comes to 16 + 48 = 64
		/// bytes.
		/// </summary>
		public const int Length = 64;
		public SystemTime	TimeStamp;
		public Int32		MeasuredTorchVoltage;
		public Int32		MeasuredCurrent;
		public Int32		MeasuredTorchResistance;
		public Int32		MeasuredCableVoltage;
		public Int32		MeasuredCableResistance;
		public Int32		PassFail;
		public Int32		InductanceCompVoltsErr;
		public Int32		InductanceCompRamprate;
		public Int32		DacCalLowCurrent;
		public Int32		DacCalHighCurrent;
		public Int32		DacCalLowDacTicks;
		public Int32		DacCalHighDacTicks;
		public static SecondaryHistLog Deserialize(byte[] data)
		{
			SecondaryHistLog SecondaryHistLog = new SecondaryHistLog();
			int index = 0;
			// The index advances by SystemTime.Length, so the first Int32 starts right after the
			// timestamp; each later field moves the index by 4.
			SecondaryHistLog.TimeStamp = new SystemTime(data, index); index += SystemTime.Length;
			SecondaryHistLog.MeasuredTorchVoltage = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.MeasuredCurrent = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.MeasuredTorchResistance = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.MeasuredCableVoltage = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.MeasuredCableResistance = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.PassFail = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.InductanceCompVoltsErr = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.InductanceCompRamprate = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.DacCalLowCurrent = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.DacCalHighCurrent = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			SecondaryHistLog.DacCalLowDacTicks = BitConverter.ToInt32(data, index); index += sizeof(Int32);
			// The last field needs no index bump; an array shorter than the full layout makes
			// BitConverter throw here or earlier.
			SecondaryHistLog.DacCalHighDacTicks = BitConverter.ToInt32(data, index);

			return SecondaryHistLog;
		}
	}

}
