/*
 * Converts one weld's eight 16-bit command values to and from a 16-byte record. Each field is two
 * bytes wide and appears in the same fixed order in both directions, so Deserialize(Serialize())
 * reproduces every field.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class WeldOneID : IEntity
    {
        /// <summary>
        /// Eight Int16 fields at two bytes each give 16.
        /// </summary>
        public static int Length = 16;
        public Int16 WeldID;
        public Int16 WeldNumber;
        public Int16 VoltsCommand;
        public Int16 TrimCommand;
        public Int16 CurrentCommand;
        public Int16 WFSCommand;
        public Int16 InductanceCommand;
        public Int16 SharpArcCommand;

        public byte[] Serialize()
        {
            byte[] rVal = new byte[Length];
            int offset = 0;
            // BitConverter uses machine byte order. On a little-endian device, a WeldID of 258 is
            // stored as bytes 02 01 at offsets 0 and 1.
            Buffer.BlockCopy(BitConverter.GetBytes(WeldID), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldNumber), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, rVal, offset, 2);     offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, rVal, offset, 2);     offset += 2;

            return rVal;
        }
        /// <summary>
        /// data must hold at least 16 bytes, or BitConverter.ToInt16 throws on the first field that
        /// runs past the end. Bytes beyond the first 16 are ignored.
        /// </summary>
        public static WeldOneID Deserialize(byte[] data)
        {
            int offset = 0;
            WeldOneID rVal = new WeldOneID();
            rVal.WeldID = BitConverter.ToInt16(data, offset);    offset += 2;
            rVal.WeldNumber = BitConverter.ToInt16(data, offset); offset += 2;
            rVal.VoltsCommand = BitConverter.ToInt16(data, offset);     offset += 2;
            rVal.TrimCommand = BitConverter.ToInt16(data, offset);     offset += 2;
            rVal.CurrentCommand = BitConverter.ToInt16(data, offset);     offset += 2;
            rVal.WFSCommand = BitConverter.ToInt16(data, offset);     offset += 2;
            rVal.InductanceCommand = BitConverter.ToInt16(data, offset);     offset += 2;
            // This last field comes from offsets 14..15, so no further offset step is needed.
            rVal.SharpArcCommand = BitConverter.ToInt16(data, offset);

            return rVal;
        }
    }
} 
