/*
 * Packs two 16-bit enable flags into a 4-byte record. Authentication enable sits at bytes 0–1 and
 * auto-logout enable at bytes 2–3, each in the platform's byte order.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class PasswordEnables : IEntity
    {
        public const int Length = 2 + 2;

        public short authenticationenable;
        public short autologoutenable;

        public byte[] Serialize()
        {
            var returnArray = new byte[PasswordEnables.Length];
            int offset = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(authenticationenable), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(autologoutenable), 0, returnArray, offset, 2);
            offset += 2;
            return returnArray;
        }
    }
}
