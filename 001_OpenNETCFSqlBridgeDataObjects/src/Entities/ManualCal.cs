using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 12-byte record of the manual calibration: six UInt16 values, MaxWFS, MinVCalPt,
    /// MaxVCalPt, MinWFSCalPt, MaxWFSCalPt and CalStatus.
    /// </summary>
    [CLSCompliant(false)]
    public class ManualCal
    {
        public const int Length = 12;

        public ushort MaxWFS;
        public ushort MinVCalPt;
        public ushort MaxVCalPt;
        public ushort MinWFSCalPt;
        public ushort MaxWFSCalPt;
        public ushort CalStatus;

        /// <summary>
        /// data must hold at least 12 bytes, or BitConverter throws.
        /// </summary>
        public static ManualCal Deserialize(byte[] data)
        {
            ManualCal mc = new ManualCal();
            int offset = 0;

            mc.MaxWFS = BitConverter.ToUInt16(data, offset); offset += 2;
            mc.MinVCalPt = BitConverter.ToUInt16(data, offset); offset += 2;
            mc.MaxVCalPt = BitConverter.ToUInt16(data, offset); offset += 2;
            mc.MinWFSCalPt = BitConverter.ToUInt16(data, offset); offset += 2;
            mc.MaxWFSCalPt = BitConverter.ToUInt16(data, offset); offset += 2;
            mc.CalStatus = BitConverter.ToUInt16(data, offset);

            return mc;
        }
    }
}
