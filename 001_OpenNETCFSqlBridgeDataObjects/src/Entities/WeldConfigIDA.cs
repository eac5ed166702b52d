/*
 * Serializes the single short config ID into a 2-byte buffer, using BitConverter's platform byte
 * order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldConfigIDA : IEntity
    {
        public const int Length = sizeof(short);
        public short ConfigID;

        public byte[] Serialize()
        {

            byte[] buf = new byte[Length];

            int curpos = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ConfigID), 0, buf, curpos, sizeof(short));
            curpos += sizeof(short);

            return buf;
        }
    }
}
