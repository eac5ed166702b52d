// Stand-in for OpenNETCF.Win32.SystemTime (OpenNETCF Smart Device Framework): the Win32 SYSTEMTIME
// record, eight little-endian 16-bit words (year, month, day of week, day, hour, minute, second,
// milliseconds), 16 bytes in the entities' record layouts.
using System;

namespace OpenNETCF.Win32
{
    public class SystemTime
    {
        public const int Length = 16;

        public static readonly SystemTime Empty = new SystemTime();

        public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;

        public SystemTime() { }

        public SystemTime(byte[] data, int offset)
        {
            Year = BitConverter.ToUInt16(data, offset);
            Month = BitConverter.ToUInt16(data, offset + 2);
            DayOfWeek = BitConverter.ToUInt16(data, offset + 4);
            Day = BitConverter.ToUInt16(data, offset + 6);
            Hour = BitConverter.ToUInt16(data, offset + 8);
            Minute = BitConverter.ToUInt16(data, offset + 10);
            Second = BitConverter.ToUInt16(data, offset + 12);
            Milliseconds = BitConverter.ToUInt16(data, offset + 14);
        }

        public SystemTime(DateTime d)
        {
            Year = (ushort)d.Year;
            Month = (ushort)d.Month;
            DayOfWeek = (ushort)d.DayOfWeek;
            Day = (ushort)d.Day;
            Hour = (ushort)d.Hour;
            Minute = (ushort)d.Minute;
            Second = (ushort)d.Second;
            Milliseconds = (ushort)d.Millisecond;
        }

        public static SystemTime FromDateTime(DateTime d)
        {
            return new SystemTime(d);
        }

        /// <summary>The DateTime of these fields; throws for fields that name no date (Empty).</summary>
        public DateTime ToDateTime()
        {
            return new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds);
        }

        public byte[] ToByteArray()
        {
            byte[] data = new byte[Length];
            ushort[] words = { Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds };
            for (int i = 0; i < words.Length; i++)
                BitConverter.GetBytes(words[i]).CopyTo(data, i * 2);
            return data;
        }
    }
}
