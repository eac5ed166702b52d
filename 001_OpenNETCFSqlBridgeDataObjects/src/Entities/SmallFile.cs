/*
 * Packs a weld process setup into a fixed 42-byte record: five two-byte IDs, an 8-byte ASCII name,
 * two pad bytes, then eleven two-byte settings. All values are in BitConverter's byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	internal class SmallFile : IEntity
	{
		/// <summary>
		/// 10 bytes of IDs + 8 name + 2 pad + 11 × 2 settings = 42.
		/// </summary>
		public const int Length = 42; //0x2A

		public ushort ProcessNameID;
		public ushort WireTypeID;
		public ushort WireSizeID;
		public ushort GasID;
        public ushort AlloySelect;
		//pad with 0, up to 8 bytes
        public string Name;
		public ushort FixedRefProgNum;
		public ushort BurnbackTime;
		public ushort VoltageOrTrim;
		public ushort InductOrSharparc;
		public ushort WfsOrCurrent;
		public ushort WireWeight;
		public ushort ProcessMinWFS;
		public ushort ProcessMaxWFS;
		public ushort ProcessMaxWFSFor350;
		public ushort ProcessStartInfo;
		public ushort AdaptiveOnOff;
		
		public byte[] Serialize()
		{
			int offset = 0;
            byte[] data = new byte[Length];
			
            // Each field takes two bytes in declaration order, so reordering these calls changes
            // the record layout any reader expects.
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessNameID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireTypeID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireSizeID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(GasID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(AlloySelect), 0, data, offset, 2);
            offset += 2;
			//Name, pad with 0, up to 8 bytes
            byte[] nameBytes = Encoding.ASCII.GetBytes(Name);
            Buffer.BlockCopy(nameBytes, 0, data, offset, (nameBytes.Length <= 8 ? nameBytes.Length : 8));
            offset += 8;

            //pad two bytes to make uint16 align
            data[offset++] = 0;
            data[offset++] = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(FixedRefProgNum), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(BurnbackTime), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltageOrTrim), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductOrSharparc), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WfsOrCurrent), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WireWeight), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessMinWFS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessMaxWFS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessMaxWFSFor350), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessStartInfo), 0, data, offset, 2);
            offset += 2;
            // AdaptiveOnOff fills offsets 40 and 41, the last two bytes, so offset is not advanced
            // again.
            Buffer.BlockCopy(BitConverter.GetBytes(AdaptiveOnOff), 0, data, offset, 2);
			
			return data;
		}
	}
}
