/*
 * Two small data holders: a four-byte cell state, and a 256-byte debug buffer with a separate used
 * length.
 */
using System.Data.SqlServerCe;


namespace WeldMonitoringModule
{
    public class CellStateClass
    {
        public byte bByte1;
        public byte bByte2;
        public byte bByte3;
        public byte bByte4;
    }

    public class DebugClass
    {
        public int iDebugMsgLength;
        public byte[] iDebugArray = new byte[256];
    }

}
