using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 408-byte record of fixed slots: 32, 36, 20, 20, 20, 32, 16 for the time, 20, then 200 bytes
    /// of UTF-16; this sums to 396, leaving 12 zero bytes at the end.
    /// </summary>
    public class WeldFileProcessDetail : IEntity
    {
        public const int Length = 408;
        public string Author;

        public string GasName;
        public string WireSizeName;
        public string AlloyName;
        public string MetalName;
        public string ProcessLongName;
        public OpenNETCF.Win32.SystemTime TimeStamp;
        public string ShortName;
        public string LongDescriptionBlob;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            // Each text slot copies fewer bytes than its width, so zero bytes follow the text,
            // apart from GasName, which fills all 36 bytes.
            byte[] temp = Encoding.ASCII.GetBytes(Author);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 29) ? temp.Length : 29);
            offset += 32;

            temp = Encoding.ASCII.GetBytes(GasName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 36) ? temp.Length : 36);
            offset += 36;

            temp = Encoding.ASCII.GetBytes(WireSizeName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 15) ? temp.Length : 15);
            offset += 20;

            temp = Encoding.ASCII.GetBytes(AlloyName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 19) ? temp.Length : 19);
            offset += 20;

            temp = Encoding.ASCII.GetBytes(MetalName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 15) ? temp.Length : 15);
            offset += 20;

            temp = Encoding.ASCII.GetBytes(ProcessLongName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 30) ? temp.Length : 30);
            offset += 32;

            // The time stamp sits at offset 160, after six text slots totalling 160 bytes.
            System.Buffer.BlockCopy(this.TimeStamp.ToByteArray(), 0, bytes, offset, 16);
            offset += 16;

            temp = Encoding.ASCII.GetBytes(this.ShortName);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset,(temp.Length <= 8) ? temp.Length : 8);
            offset += 20;

            // The description is UTF-16 at offset 196; its 200-byte cap allows up to 100
            // characters.
            temp = Encoding.Unicode.GetBytes(this.LongDescriptionBlob);
            // truncate the string if too long
            System.Buffer.BlockCopy(temp, 0, bytes, offset, (temp.Length <= 200) ? temp.Length : 200);

            return bytes;
        }
    }
}
