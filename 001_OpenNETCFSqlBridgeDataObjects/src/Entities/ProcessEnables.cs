using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The 4-byte record SetProcessEnables reads from the view: the process [Name ID], then its
    /// enable value, each a 16-bit little-endian integer.
    /// </summary>
    public class ProcessEnables
    {
        public const int Length = 4;

        public Int16 ProgramID;
        public Int16 Enables;

        public static ProcessEnables Deserialize(byte[] data)
        {
            ProcessEnables rec = new ProcessEnables();
            rec.ProgramID = BitConverter.ToInt16(data, 0);
            rec.Enables = BitConverter.ToInt16(data, 2);
            return rec;
        }
    }
}
