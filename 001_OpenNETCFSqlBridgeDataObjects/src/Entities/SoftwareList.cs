/*
 * Packs a software package name and a revision letter into a fixed 92-byte ASCII record.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class SoftwareList : IEntity
    {
        public const int Length = 92;

        public string SoftwarePackageName;
        public string SoftwareRevisionLetter;

        public byte[] Serialize()
        {
            byte[] destinationArray = new byte[Length];
            int dstOffset = 0;

            byte[] tmp = System.Text.Encoding.ASCII.GetBytes(SoftwarePackageName);
            // Names longer than 80 bytes are cut to 80, and shorter ones are zero-padded. Bytes 80
            // and 81 are never written, so the name always ends in zeros and the revision starts
            // at 82.
            Buffer.BlockCopy(tmp, 0, destinationArray, dstOffset, tmp.Length <= 80 ? tmp.Length : 80);
            dstOffset += 82;

            tmp = System.Text.Encoding.ASCII.GetBytes(SoftwareRevisionLetter);
            // The revision takes at most 10 bytes, 82..91, which ends exactly at the 92-byte
            // record length.
            Buffer.BlockCopy(tmp, 0, destinationArray, dstOffset, tmp.Length <= 10 ? tmp.Length : 10);
            dstOffset += 12;

            return destinationArray;
        }
    }
}
