using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 24-byte RobotMfg record: the 16-bit manufacturer ID and selected flag, then up to 20
    /// UTF-8 bytes of the manufacturer's name, zero-padded.
    /// </summary>
    public class RobotMfgAll : IEntity
    {
        public const int Length = 24;

        public short mfgid;
        public short selected;
        public string mfgname;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(mfgid), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(selected), 0, data, index, 2);
            index += 2;

            byte[] name = Encoding.UTF8.GetBytes(mfgname);
            // Only the first 20 encoded bytes are kept; a shorter name is padded with zeros.
            Buffer.BlockCopy(name, 0, data, index, name.Length <= 20 ? name.Length : 20);

            return data;
        }
    }
}
