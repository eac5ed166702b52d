/*
 * Holds one configuration ID, which Serialize returns as 2 bytes in the platform's byte order,
 * matching Length.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldConfigID : IEntity
    {
        /// <summary>SQL Server Length of this type</summary>
        public const int Length = 2;

        public short ConfigID;

        public byte[] Serialize()
        {
            byte[] bytes = new byte[2];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ConfigID), 0, bytes, offset, 2); offset += 2;
            return bytes;
        }
    }
}
