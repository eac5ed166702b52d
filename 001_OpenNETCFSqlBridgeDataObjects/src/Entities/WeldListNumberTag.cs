/*
 * Packs a weld number and its file enable status into a 4-byte array: WeldNumber at bytes 0-1 and
 * WeldFileEnableStatus at bytes 2-3, each in the device's byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldListNumberTag : IEntity
    {
        public short WeldNumber;
        public short WeldFileEnableStatus;
        public const int Length = 4;

        public byte[] Serialize()
        {
            byte[] data = new byte[4];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(WeldNumber), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WeldFileEnableStatus), 0, data, index, 2);

            return data;
        }
    }
}
