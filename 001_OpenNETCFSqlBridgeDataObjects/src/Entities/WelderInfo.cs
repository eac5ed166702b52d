/*
 * Converts a welder's asset number and location to and from two fixed-width ASCII fields placed
 * end to end. The widths come from the MAX_ASSET_NUMBER and MAX_PHYSICAL_LOCATION constants. In
 * each field only width − 2 bytes of text are copied or read, so the last two bytes of each field
 * stay zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WelderInfo : IEntity
    {
        public const int Length = FenvoTor.Communication.Defines.MAX_ASSET_NUMBER + FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION;
        public string AssetNumber;
        // Physical location
        public string PhysicalLocation;

        public byte[] Serialize()
        {
            byte[] buf = new byte[Length];

            int curpos = 0;

            byte[] assetBuf = Encoding.ASCII.GetBytes(AssetNumber);
            // Longer text is cut to width − 2 bytes. Shorter text is followed by the zeros already
            // in the new buffer.
            Buffer.BlockCopy(assetBuf, 0, buf, curpos, 
                assetBuf.Length <= FenvoTor.Communication.Defines.MAX_ASSET_NUMBER -2 ? assetBuf.Length : FenvoTor.Communication.Defines.MAX_ASSET_NUMBER-2);
			curpos += FenvoTor.Communication.Defines.MAX_ASSET_NUMBER;

            byte[] locationBuf = Encoding.ASCII.GetBytes(PhysicalLocation);
            Buffer.BlockCopy(locationBuf, 0, buf, curpos, 
                locationBuf.Length <= FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION -2 ? locationBuf.Length : FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION-2);
			curpos += FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION;

			return buf;
        }

        public static WelderInfo Deserialize(byte[] data)
        {
            WelderInfo wi = new WelderInfo();

            int curpos = 0;

            // Zeroes the last byte of the whole record, which is the last byte of the location
            // field, directly in the caller's array. The reads below take width − 2 bytes per
            // field, so any zero padding comes back as NUL characters in the strings.
            data[Length - 1] = 0;
			wi.AssetNumber = Encoding.ASCII.GetString(data, curpos, FenvoTor.Communication.Defines.MAX_ASSET_NUMBER - 2);
			curpos += FenvoTor.Communication.Defines.MAX_ASSET_NUMBER;

            data[Length - 1] = 0;
			wi.PhysicalLocation = Encoding.ASCII.GetString(data, curpos, FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION - 2);
			curpos += FenvoTor.Communication.Defines.MAX_PHYSICAL_LOCATION;

            return wi;
        }
    }
}
