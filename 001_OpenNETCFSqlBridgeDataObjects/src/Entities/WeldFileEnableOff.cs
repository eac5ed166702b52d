/*
 * Wraps a single bank configuration ID as a two-byte record in the platform's byte order, and
 * reads it back from the first two bytes of a buffer.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldFileEnableOff : IEntity
    {
        public const int Length = 2;
        public short BankConfigID;

        public byte[] Serialize()
        {
            // The literal 2 matches Length.
            byte[] bytes = new byte[2];
            int offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes(BankConfigID), 0, bytes, offset, 2);

            return bytes;
        }
        public static WeldFileEnableOff Deserialize(byte[] data)
        {
            WeldFileEnableOff item = new WeldFileEnableOff();
            int offset = 0;

            item.BankConfigID = BitConverter.ToInt16(data, offset);

            return item;
        }
    }
}
