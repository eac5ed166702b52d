using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Six-byte record: bank number and combo number (2 bytes each, not read here: the command
    /// takes both from the message), then the burnback time.
    /// </summary>
    [CLSCompliant(false)]
    public class BurnBackTime
    {
        public const int Length = 6;

        public UInt16 BurnBack_Time;

        public static BurnBackTime Deserialize(byte[] data)
        {
            BurnBackTime rec = new BurnBackTime();
            rec.BurnBack_Time = BitConverter.ToUInt16(data, 4);
            return rec;
        }
    }
}
