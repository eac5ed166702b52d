/*
 * Packs an error ID, its priority and a handle flag into a fixed six-byte record: three unsigned
 * 16-bit values in host byte order at offsets 0, 2 and 4.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class ErrorsAndPriorities : IEntity
    {
        private const int Length = 6;

        public ushort ErrorID;
        public ushort ErrorPriority;
        public ushort HandleFlag;

        public byte[] Serialize()
        {
            int index = 0;
            byte[] array = new byte[Length];

            Buffer.BlockCopy(BitConverter.GetBytes(ErrorID), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ErrorPriority), 0, array, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(HandleFlag), 0, array, index, 2);

            return array;
        }
    }
}
