using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 478-byte record: the 408 bytes of WeldFileProcessDetail (author, gas, wire size, alloy,
    /// metal, process name, time stamp, short name, UTF-16 long description, 12 zero bytes), then
    /// the weld's own tag in a 20-byte area (at most 8 ASCII bytes) and its description in a
    /// 50-byte area (ASCII).
    /// </summary>
    public class ProgramDetail : IEntity
    {
        public const int Length = 408 + 20 + 50;

        public string Author;
        public string GasName;
        public string WireSizeName;
        public string AlloyName;
        public string MetalName;
        public string ProcessLongName;
        public SystemTime TimeStamp;
        public string ShortName;
        public string LongDescriptionBlob;
        public string CustomShortName;
        public string CustomLongDescriptionBlob;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(Author), 29, 32);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(GasName), 36, 36);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(WireSizeName), 15, 20);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(AlloyName), 19, 20);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(MetalName), 15, 20);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(ProcessLongName), 30, 32);
            offset = Put(bytes, offset, TimeStamp.ToByteArray(), 16, 16);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(ShortName), 8, 20);
            offset = Put(bytes, offset, Encoding.Unicode.GetBytes(LongDescriptionBlob), 200, 212);
            offset = Put(bytes, offset, Encoding.ASCII.GetBytes(CustomShortName), 8, 20);
            Put(bytes, offset, Encoding.ASCII.GetBytes(CustomLongDescriptionBlob), 50, 50);

            return bytes;
        }

        /// <summary>
        /// Copies at most max bytes of temp at offset and returns the offset of the next area.
        /// </summary>
        private static int Put(byte[] bytes, int offset, byte[] temp, int max, int area)
        {
            Buffer.BlockCopy(temp, 0, bytes, offset, temp.Length <= max ? temp.Length : max);
            return offset + area;
        }
    }
}
