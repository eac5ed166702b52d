using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Six-byte record: bank number and combo number (2 bytes each, not read here: the command
    /// takes both from the message), then the run-in wire feed speed.
    /// </summary>
    [CLSCompliant(false)]
    public class RuninWFS
    {
        public const int Length = 6;

        public UInt16 Runin_WFS;

        public static RuninWFS Deserialize(byte[] data)
        {
            RuninWFS rec = new RuninWFS();
            rec.Runin_WFS = BitConverter.ToUInt16(data, 4);
            return rec;
        }
    }
}
