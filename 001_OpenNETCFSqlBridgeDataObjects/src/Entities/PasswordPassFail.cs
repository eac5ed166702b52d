/*
 * Holds a single 16-bit status and converts it to and from a two-byte array in BitConverter's
 * machine byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class PasswordPassFail : IEntity
    {
        public const int Length = 2;
        public Int16 status;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] data = new byte[2];
            int index = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(this.status), 0, data, index, sizeof(Int16));
            return data;
        }

        public static PasswordPassFail Deserialize(byte[] data)
        {
            PasswordPassFail PasswordPassFail = new PasswordPassFail();

            int index = 0;
            // Reads only the first two bytes; a shorter array makes BitConverter throw.
            PasswordPassFail.status = BitConverter.ToInt16(data, index);
            return PasswordPassFail;
        }

        #endregion
    }
}
