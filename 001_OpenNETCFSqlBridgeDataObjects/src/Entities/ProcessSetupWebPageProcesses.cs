using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 34-byte record: a 2-byte process ID, a name of at most 30 ASCII bytes, then 2 zero
    /// bytes (the layout of SelectedProcesses).
    /// </summary>
    public class ProcessSetupWebPageProcesses : IEntity
    {
        public const int Length = 34;

        public Int16 ProcessID;
        public string ProcessName;

        public byte[] Serialize()
        {
            var bytes = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ProcessID), 0, bytes, offset, sizeof(Int16));
            offset += sizeof(Int16);

            // Names longer than 30 bytes are cut; the last 2 bytes stay zero.
            var tmp = Encoding.ASCII.GetBytes(ProcessName);
            Buffer.BlockCopy(tmp, 0, bytes, offset, tmp.Length <= 30 ? tmp.Length : 30);

            return bytes;
        }
    }
}
