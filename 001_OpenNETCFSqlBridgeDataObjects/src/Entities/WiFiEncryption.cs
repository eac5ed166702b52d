/*
 * Serializes an encryption setting into 14 bytes: encryptionid at 0-1, selected at 2-3 and the
 * UTF-8 encryptiontype name in bytes 4-13.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WiFiEncryption : IEntity
    {
        public const int Length = 14;

        public short encryptionid;
        public short selected;
        public string encryptiontype;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(encryptionid), 0, data, index, 2);
            index += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(selected), 0, data, index, 2);
            index += 2;

            byte[] name = System.Text.Encoding.UTF8.GetBytes(encryptiontype);
            // Names longer than 10 bytes are cut to their first 10; shorter ones leave the
            // remaining bytes zero, so a 6-byte name fills bytes 4-9 and leaves 10-13 zero.
            Buffer.BlockCopy(name, 0, data, index, name.Length <= 10 ? name.Length : 10);

            return data;
        }
    }
}
