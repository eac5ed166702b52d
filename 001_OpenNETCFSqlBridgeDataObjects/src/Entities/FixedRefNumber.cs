/*
 * Writes a single reference number as a two-byte record.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class FixedRefNumber : IEntity
    {
        public const int Length = 2;

        public short RefNumber;

        public byte[] Serialize()
        {
            byte[] result = new byte[Length];
            // The number's two bytes go to offset 0 in machine byte order.
            Buffer.BlockCopy(BitConverter.GetBytes(RefNumber), 0, result, 0, 2);
            return result;
        }
    }
}
