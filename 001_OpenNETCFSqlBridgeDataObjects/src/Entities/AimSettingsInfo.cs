using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A class representing the AIM board network settings.
    /// </summary>
    public class AimSettingsInfo : IEntity
    {
        /// <summary>
        /// The ip_addr selection for this item.
        /// </summary>
        public Int32 ip_addr;	//IP_ADDR
 
        /// <summary>
        /// The mask selection for this item.
        /// </summary>
        public Int32 mask;//MASK
 
        /// <summary>
        /// The gateway for this item.
        /// </summary>
        public Int32 gateway;	//GATEWAY
 
        /// <summary>
        /// The mac_id0 for this item.
        /// </summary>
        public Int16 mac_id0;	//MAC_ID0
 
        /// <summary>
        /// The mac_id1 name for this item.
        /// </summary>
        public Int16 mac_id1;	//MAC_ID1
 
        /// <summary>
        /// The mac_id2 name for this item.
        /// </summary>
        public Int16 mac_id2;	//MAC_ID2
 
        /// <summary>
        /// The mac_id3 name for this item.
        /// </summary>
        public Int16 mac_id3;	//MAC_ID3
 
        /// <summary>
        /// The mac_id4 name for this item.
        /// </summary>
        public Int16 mac_id4;	//MAC_ID4
 
        /// <summary>
        /// The mac_id5 name for this item.
        /// </summary>
        public Int16 mac_id5;	//MAC_ID5

        /// <summary>
        /// The static_dhcp seting for this item.
        /// </summary>
        public Int16 static_dhcp;	//STATIC_DHCP
        /// <summary>
        /// The length in bytes of this structure.
        /// </summary>
        public const int Length = 26;

        /// <summary>
        /// Serializes this structure to a byte[].
        /// </summary>
        /// <returns>The byte[] representation of this structure.</returns>
        public byte[] Serialize()
        {
            // Layout: ip_addr at 0, mask at 4, gateway at 8, mac_id0 to mac_id5 at 12 to 22,
            // static_dhcp at 24, 26 bytes in all.
            byte[] msg = new byte[Length];

            int srcOffset = 0;

            // BitConverter uses machine byte order, so both processes must share it.
            Buffer.BlockCopy(BitConverter.GetBytes(this.ip_addr), 0, msg, srcOffset, 4);
            srcOffset += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mask), 0, msg, srcOffset, 4);
            srcOffset += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(this.gateway), 0, msg, srcOffset, 4);
            srcOffset += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id0), 0, msg, srcOffset, 2);
            srcOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id1), 0, msg, srcOffset, 2);
            srcOffset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id2), 0, msg, srcOffset, 2);
            srcOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id3), 0, msg, srcOffset, 2);
            srcOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id4), 0, msg, srcOffset, 2);
            srcOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.mac_id5), 0, msg, srcOffset, 2);
            srcOffset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(this.static_dhcp), 0, msg, srcOffset, 2);
            srcOffset += 2;

            return msg;
        }

        /// <summary>
        /// data must hold at least 26 bytes, or BitConverter throws ArgumentException.
        /// </summary>
        public static AimSettingsInfo Deserialize(byte[] data)
        {
            AimSettingsInfo settings = new AimSettingsInfo();

            int srcOffset = 0;
            settings.ip_addr = BitConverter.ToInt32(data, srcOffset);
            srcOffset += 4;

            settings.mask = BitConverter.ToInt32(data, srcOffset);
            srcOffset += 4;

            settings.gateway = BitConverter.ToInt32(data, srcOffset);
            srcOffset += 4;

            settings.mac_id0 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            settings.mac_id1 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;
            settings.mac_id2 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            settings.mac_id3 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            settings.mac_id4 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            settings.mac_id5 = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            settings.static_dhcp = BitConverter.ToInt16(data, srcOffset);
            srcOffset += 2;

            return settings;
        }
    }
}
