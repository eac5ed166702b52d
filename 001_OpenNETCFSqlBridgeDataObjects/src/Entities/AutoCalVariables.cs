using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 26-byte record: thirteen UInt16 values, limits first (min/max volts, min/max WFS),
    /// then the four cal points, the four cal statuses and the manual cal status.
    /// </summary>
    [CLSCompliant(false)]
    public class AutoCalVariables : IEntity
    {
        public const int Length = 26;

        public ushort MinVolts;
        public ushort MaxVolts;
        public ushort MinWFS;
        public ushort MaxWFS;
        public ushort MinVCalPt;
        public ushort MaxVCalPt;
        public ushort MinWFSCalPt;
        public ushort MaxWFSCalPt;
        public ushort MinVCalStatus;
        public ushort MaxVCalStatus;
        public ushort MinWFSCalStatus;
        public ushort MaxWFSCalStatus;
        public ushort ManualCalStatus;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;
            ushort[] values = { MinVolts, MaxVolts, MinWFS, MaxWFS, MinVCalPt, MaxVCalPt, MinWFSCalPt, MaxWFSCalPt,
                                MinVCalStatus, MaxVCalStatus, MinWFSCalStatus, MaxWFSCalStatus, ManualCalStatus };

            foreach (ushort value in values)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset, 2);
                offset += 2;
            }

            return data;
        }
    }
}
