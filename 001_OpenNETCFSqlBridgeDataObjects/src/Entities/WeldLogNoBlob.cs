/*
 * Defines the 32-byte binary record for one weld log entry without its blob and converts it both
 * ways. Serialize and Deserialize walk the same layout with a running offset. Bank number and weld
 * file number are two-byte values at 0 and 2, a 16-byte time stamp sits at 4, and six two-byte
 * command and actual readings fill bytes 20 to 31. Any change to one method's layout must also be
 * made in the other and in Length.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldLogNoBlob : IEntity
    {
        /// <summary>
        /// The record size is 2 + 2 + 16 + 6 × 2 = 32 bytes.
        /// </summary>
        public const int Length = 32;
        public short BankNumber;
        public short WeldFileNumber;
        public OpenNETCF.Win32.SystemTime	TimeStamp;
        public short CommandVorT;
        public short CommandSAorI;
        public short CommandWFSorA;
        public short ActualVolts;
        public short ActualAmps;
        public short ActualWFS;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.BankNumber), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileNumber), 0, bytes, offset, 2);
            offset += 2;

            // Only the first 16 bytes of the time stamp's array are copied, and a shorter array
            // makes BlockCopy throw.
            System.Buffer.BlockCopy(this.TimeStamp.ToByteArray(), 0, bytes, offset, 16);
            offset += 16;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.CommandVorT), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.CommandSAorI), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.CommandWFSorA), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.ActualVolts), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.ActualAmps), 0, bytes, offset, 2);
            offset += 2;

            // The last field ends at byte 32, filling the buffer exactly.
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.ActualWFS), 0, bytes, offset, 2);

            return bytes;
        }

        public static WeldLogNoBlob Deserialize(byte[] data)
        {
            WeldLogNoBlob item = new WeldLogNoBlob();
            int offset = 0;

            item.BankNumber = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.WeldFileNumber = BitConverter.ToInt16(data, offset);
            offset += 2;

            // The time stamp is rebuilt from byte 4 onward, and the offset then skips its 16 bytes
            // to reach CommandVorT at byte 20.
            item.TimeStamp = new OpenNETCF.Win32.SystemTime(data, offset);
            offset += 16;

            item.CommandVorT = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.CommandSAorI = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.CommandWFSorA = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.ActualVolts = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.ActualAmps = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.ActualWFS = BitConverter.ToInt16(data, offset);

            return item;
        }
    }
}
