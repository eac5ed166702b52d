/*
 * Holds eleven 16-bit profile-pulse settings for one combination and converts them to and from a
 * fixed 22-byte layout. Serialize and Deserialize walk the fields in the same order, two bytes
 * each, in the platform's byte order. The two methods must change together, or the round trip
 * stops matching field for field.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class ProfilePulseAll : IEntity
    {
        /// <summary>
        /// Eleven shorts at 2 bytes each give 22 bytes.
        /// </summary>
        public const int Length = 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2 + 2;

        /// <summary>
        /// The declaration order matches the byte layout: ComboNumber at 0–1, ProfilePulseEnable at
        /// 2–3, and so on, down to FrequencyMin at 20–21.
        /// </summary>
        public short ComboNumber;
        public short ProfilePulseEnable;
        public short WFSPercentage;
        public short ArcLengthPercentage;
        public short Frequency;
        public short WfsMax;
        public short ArcLengthMax;
        public short FrequencyMax;
        public short WfsMin;
        public short ArcLengthMin;
        public short FrequencyMin;

        public byte[] Serialize()
        {
            var returnArray = new byte[Length];
            int offset = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(ComboNumber), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProfilePulseEnable), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSPercentage), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ArcLengthPercentage), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Frequency), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WfsMax), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ArcLengthMax), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(FrequencyMax), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WfsMin), 0, returnArray, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ArcLengthMin), 0, returnArray, offset, 2);
            offset += 2;
            // The last field lands at offset 20 and fills the array to byte 21, so no further
            // increment is needed.
            Buffer.BlockCopy(BitConverter.GetBytes(FrequencyMin), 0, returnArray, offset, 2);
            return returnArray;
        }

        /// <summary>
        /// Needs at least 22 bytes; any bytes past the 22nd are ignored. BitConverter throws when
        /// fewer than 2 bytes remain at an offset: a 21-byte array, for example, fails at
        /// FrequencyMin, offset 20. A null array throws ArgumentNullException.
        /// </summary>
        public static ProfilePulseAll Deserialize(byte[] data)
        {
            var retVal = new ProfilePulseAll();
            int offset = 0;

            retVal.ComboNumber = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.ProfilePulseEnable = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.WFSPercentage = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.ArcLengthPercentage = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.Frequency = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.WfsMax = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.ArcLengthMax = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.FrequencyMax = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.WfsMin = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.ArcLengthMin = BitConverter.ToInt16(data, offset);
            offset += 2;
            retVal.FrequencyMin = BitConverter.ToInt16(data, offset);
            
            return retVal;
        }
    }
}
