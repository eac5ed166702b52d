/*
 * Packs spool data into a 28-byte buffer and reads it back. The six 2-byte fields go at offsets 0
 * to 11 in declaration order, and the 16-byte SYSTEMTIME of NewSpool follows from offset 12.
 * Serialize and Deserialize hard-code the same offsets, so a change to one needs the same change
 * to the other. Byte order is whatever BitConverter uses on the running platform.
 */
using System;
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [CLSCompliant(false)] 
	[StructLayout(LayoutKind.Sequential)]
    public class WebSpoolData : IEntity
    {
        /// <summary>
        /// Six 2-byte fields (12 bytes) plus 16 bytes of SYSTEMTIME gives 28.
        /// </summary>
        public const int Length = 28; // Size of WebSpoolDataStruct (16 from SYSTEMTIME)
        public Int16 SpoolID;
        public Int16 BankID;
        public UInt16 SpoolWeight;
        public UInt16 PoundsUsed;
        public UInt16 PoundsRemaining;
        public UInt16 WireLowWarningLevelPounds;
		public Win32.SystemTime NewSpool;

        public byte[] Serialize()
        {
            int curpos = 0;
            byte[] buf = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(SpoolID), 0, buf, curpos, sizeof(Int16));
            curpos += sizeof(Int16);
            Buffer.BlockCopy(BitConverter.GetBytes(BankID), 0, buf, curpos, sizeof(Int16));
            curpos += sizeof(Int16);
            Buffer.BlockCopy(BitConverter.GetBytes(SpoolWeight), 0, buf, curpos, sizeof(UInt16));
            curpos += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(PoundsUsed), 0, buf, curpos, sizeof(UInt16));
            curpos += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(PoundsRemaining), 0, buf, curpos, sizeof(UInt16));
            curpos += sizeof(UInt16);
            Buffer.BlockCopy(BitConverter.GetBytes(WireLowWarningLevelPounds), 0, buf, curpos, sizeof(UInt16));
            curpos += sizeof(UInt16);
            // Copies exactly 16 bytes starting at offset 12, which fills the buffer to its end.
            Buffer.BlockCopy(NewSpool.ToByteArray(), 0, buf, curpos, 16);
            return buf;
        }

        /// <summary>
        /// The input needs at least 12 bytes for the fixed fields, plus whatever the SystemTime
        /// constructor reads from offset 12 onward.
        /// </summary>
        public static WebSpoolData Deserialize (byte[] data)
        {
            WebSpoolData wsd = new WebSpoolData();
            int curpos = 0;
            wsd.SpoolID = BitConverter.ToInt16(data, curpos);
            curpos += sizeof(Int16);
            wsd.BankID = BitConverter.ToInt16(data, curpos);
            curpos += sizeof(Int16);
            wsd.SpoolWeight = BitConverter.ToUInt16(data, curpos);
            curpos += sizeof(UInt16);
            wsd.PoundsUsed = BitConverter.ToUInt16(data, curpos);
            curpos += sizeof(UInt16);
            wsd.PoundsRemaining = BitConverter.ToUInt16(data, curpos);
            curpos += sizeof(UInt16);
            wsd.WireLowWarningLevelPounds = BitConverter.ToUInt16(data, curpos);
            curpos += sizeof(UInt16);
			// curpos is 12 here, the same place Serialize put NewSpool.
			wsd.NewSpool = new OpenNETCF.Win32.SystemTime(data, curpos);
            return wsd;
        }
    }
}
