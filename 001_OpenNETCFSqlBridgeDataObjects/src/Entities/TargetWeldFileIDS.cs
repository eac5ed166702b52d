/*
 * Serializes eight Int16 weld-file identifiers, from preflow to postflow, into a 16-byte record,
 * two bytes each in field order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class TargetWeldFileIDS : IEntity
    {
        public const int Length = 16;    // bytes;

        public Int16 PreflowID;
        public Int16 StartID;
        public Int16 StartRampID;
        public Int16 WeldID;
        public Int16 CraterRampID;
        public Int16 CraterID;
        public Int16 StopRetractID;
        public Int16 PostflowID;

        #region IEntity Members
        public byte[] Serialize()
        {
            // Eight two-byte fields fill all 16 bytes. Adding a field requires raising Length, or
            // Buffer.BlockCopy throws when it writes past the end.
            Byte[] data = new Byte[TargetWeldFileIDS.Length];
            Int32 offset = 0;

            // BitConverter writes in the platform's byte order, with PreflowID at byte 0 and
            // PostflowID at byte 14, so the reader must decode the same order.
            Buffer.BlockCopy(BitConverter.GetBytes(this.PreflowID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.StartID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.StartRampID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.CraterRampID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.CraterID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.StopRetractID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.PostflowID), 0, data, offset, 2);

            return data;
        }
        #endregion
    }

}
