/*
 * Builds a fixed 162-byte, comma-separated text record that ends in CR LF. Serialize fills the
 * buffer with spaces, then moves a cursor through fixed-width fields. Each string is encoded,
 * copied up to its field width, left padded by the spaces already there, and followed by a comma.
 * The two flags become single ASCII digits, and the creation time is written as constant text.
 * Every field starts at a fixed offset whatever the text lengths are, so the layout is
 * position-based.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [StructLayout(LayoutKind.Sequential)]
    class MotomanLargeFile : IEntity
    {
		/// <summary>
		/// The layout fills this length exactly: the time text ends at byte 159, and CR LF take
		/// bytes 160 and 161. Widening any field without raising this value would run past the
		/// buffer.
		/// </summary>
		const int Length = 162;
		public string TpNumber;
		public string RefNumber;
		public byte Visible; /*<FLAG> 0 -Visible (Default) 1 - Not visible. */
		public string ProgramName;
        public string ProcessName;
        public string WireTypeName;
        public string WireAlloyName;
        public string WireSizeName;
        public string GasName;

        public byte Metric; /*<FLAG> 1 - Metric values. 2 - English*/

        public OpenNETCF.Win32.SystemTime TimeStamp;

        public byte[] Serialize()
        {
            // The cursor moves by the full field width even when the text is shorter, which keeps
            // every column at a fixed offset.
            int curpos = 0;

            byte[] buf = new byte[Length];

            // Fill with blanks
            byte end = 13, end2 = 10;
            // Pre-filling with spaces pads short fields, because the copies below write only as
            // many bytes as the encoded text has.
            for (ushort i = 0; i < Length; i++)
            {
                buf[i] = (byte)' ';
            }

            // TpNumber
            byte[] tpNum = Encoding.UTF7.GetBytes(TpNumber);
            // Copies at most 6 bytes. For example, "1234567" is stored as "123456", and "12" is
            // stored as "12" followed by four spaces. For letters and digits the UTF-7, UTF-8 and
            // ASCII bytes are the same.
            Buffer.BlockCopy(tpNum, 0, buf, curpos, tpNum.Length <= 6 ? tpNum.Length : 6);
			curpos += 6;
            buf[curpos] = (byte)',';
            curpos++;

            // RefNumber
            byte[] refNumber = Encoding.UTF8.GetBytes(RefNumber);
            Buffer.BlockCopy(refNumber, 0, buf, curpos, refNumber.Length <= 6 ? refNumber.Length : 6);
			curpos += 6;
            buf[curpos] = (byte)',';
            curpos++;

            // Visible
            Buffer.BlockCopy(BitConverter.GetBytes((short)Visible), 0, buf, curpos, 1);
            // Only the low byte of the flag is copied. Adding 0x30 turns 0 into '0' and 1 into
            // '1'; values above 9 would produce non-digit characters.
            buf[curpos] += 0x30;
            curpos++;
            buf[curpos] = (byte)',';
            curpos++;

            // ProgramName
            byte[] progName = Encoding.ASCII.GetBytes(ProgramName);
            // Same truncate-and-pad pattern as the fields above, with widths of 10, 28, 16, 22, 12
            // and 32 bytes in turn.
            Buffer.BlockCopy(progName, 0, buf, curpos, progName.Length <= 10 ? progName.Length : 10);
			curpos += 10;
            buf[curpos] = (byte)',';
            curpos++;

            // ProcessName
            byte[] procName = Encoding.ASCII.GetBytes(ProcessName);
            Buffer.BlockCopy(procName, 0, buf, curpos, procName.Length <= 28 ? procName.Length : 28);
			curpos += 28;
            buf[curpos] = (byte)',';
            curpos++;

            // WireType
            byte[] wireType = Encoding.ASCII.GetBytes(WireTypeName);
            Buffer.BlockCopy(wireType, 0, buf, curpos, wireType.Length <= 16 ? wireType.Length : 16);
			curpos += 16;
            buf[curpos] = (byte)',';
            curpos++;

            // WireAlloy
            byte[] wireAlloy = Encoding.ASCII.GetBytes(WireAlloyName);
            Buffer.BlockCopy(wireAlloy, 0, buf, curpos, wireAlloy.Length <= 22 ? wireAlloy.Length : 22);
			curpos += 22;
            buf[curpos] = (byte)',';
            curpos++;

            // WireSize
            byte[] wireSize = Encoding.ASCII.GetBytes(WireSizeName);
            Buffer.BlockCopy(wireSize, 0, buf, curpos, wireSize.Length <= 12 ? wireSize.Length : 12);
			curpos += 12;
            buf[curpos] = (byte)',';
            curpos++;

            // Gas
            byte[] gas = Encoding.ASCII.GetBytes(GasName);
            Buffer.BlockCopy(gas, 0, buf, curpos, gas.Length <= 32 ? gas.Length : 32);
			curpos += 32;
            buf[curpos] = (byte)',';
            curpos++;

            // Metric
            Buffer.BlockCopy(BitConverter.GetBytes((short)Metric), 0, buf, curpos, 1);
            buf[curpos] += 0x30;
            curpos++;
            buf[curpos] = (byte)',';
            curpos++;

            // CreationTime - fixed value

            // 1
            buf[curpos] = (byte)'1';
            // These 16 characters fill bytes 144 to 159, just before the line end.
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;
            // /
            buf[curpos] = (byte)'/';
            curpos++;
            // 2
            buf[curpos] = (byte)'2';
            curpos++;
            // 2
            buf[curpos] = (byte)'2';
            curpos++;
            // /
            buf[curpos] = (byte)'/';
            curpos++;
            // 2
            buf[curpos] = (byte)'2';
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;
            // 6
            buf[curpos] = (byte)'6';
            curpos++;
            // ' '
            buf[curpos] = (byte)' ';
            curpos++;
            // ' '
            buf[curpos] = (byte)' ';
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;
            // :
            buf[curpos] = (byte)':';
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;
            // 0
            buf[curpos] = (byte)'0';
            curpos++;

            // Line end (13 and 10)

            Buffer.BlockCopy(BitConverter.GetBytes((short)end), 0, buf, curpos, 1); curpos++;
            // CR and LF take the last two bytes, so curpos ends equal to Length.
            Buffer.BlockCopy(BitConverter.GetBytes((short)end2), 0, buf, curpos, 1); curpos++;

            // Not doing anything with the rest of the struct

            return buf;
        }
    }

}
