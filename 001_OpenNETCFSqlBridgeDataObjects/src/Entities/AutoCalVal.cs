using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 10-byte record of the auto-calibration points: five UInt16 values in the order the
    /// query reads them (min/max volts point, min/max WFS point, max WFS).
    /// </summary>
    [CLSCompliant(false)]
    public class AutoCalVal : IEntity
    {
        public const int Length = 10;

        public ushort MinVoltsCalPoint;
        public ushort MaxVoltsCalPoint;
        public ushort MinWFSCalPoint;
        public ushort MaxWFSCalPoint;
        public ushort MaxWFS;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCalPoint), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCalPoint), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCalPoint), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCalPoint), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFS), 0, data, offset, 2);

            return data;
        }
    }
}
