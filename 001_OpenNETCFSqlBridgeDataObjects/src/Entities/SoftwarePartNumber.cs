/*
 * Holds one int and serializes it into a 4-byte array in the device's byte order, the size that
 * Length states.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class SoftwarePartNumber : IEntity
    {
        public const int Length = 4;

        public int SoftwareQuadavexNumber;

        public byte[] Serialize()
        {
            byte[] data = new byte[4];

            int i = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(SoftwareQuadavexNumber), 0, data, i, 4);
            i += 4;

            return data;
        }
    }
}
