/*
 * Converts a software version to and from a 100-byte buffer. Bytes 0 to 3 hold a 4-byte number,
 * bytes 4 and 5 hold a 2-byte character, and the package name starts at byte 6 as UTF-16 in at
 * most 80 bytes. Serialize leaves bytes 86 to 99 at zero. Deserialize always decodes all 80 name
 * bytes, so a shorter name comes back with trailing NUL characters.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [StructLayout(LayoutKind.Sequential)]
    public class SoftwareVersion : IEntity
    {
        public const int Length = 100;

        public int SoftwareMillerNumber;
        public char SoftwareRevisionLetter;
        public string SoftwarePackageName;

        public byte[] Serialize()
        {
            byte[] buf = new byte[Length];

            int curpos = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SoftwareMillerNumber), 0, buf, curpos,
                sizeof(Int32));
            curpos += sizeof(Int32);
            Buffer.BlockCopy(BitConverter.GetBytes(SoftwareRevisionLetter), 0, buf, curpos, sizeof(char));
            curpos += sizeof(char);

            byte[] nameBuf = Encoding.Unicode.GetBytes(SoftwarePackageName);
            // Truncates the name to 80 bytes, which is 40 UTF-16 characters.
            Buffer.BlockCopy(nameBuf, 0, buf, curpos, 
                nameBuf.Length <= 80 ? nameBuf.Length : 80); 

            return buf;
        }

        public static SoftwareVersion Deserialize(byte[] data)
        {
            SoftwareVersion sv = new SoftwareVersion();

            int curpos = 0;

            sv.SoftwareMillerNumber = BitConverter.ToInt32(data, curpos);
            curpos += sizeof(Int32);
            sv.SoftwareRevisionLetter = BitConverter.ToChar(data, curpos);
            curpos += sizeof(char);

            // The input must hold at least 86 bytes, or GetString throws.
            sv.SoftwarePackageName = Encoding.Unicode.GetString(data, curpos, 80);

            return sv;
        }

    }
}
