/*
 * Serializes a wire alloy into 6 bytes: WireTypeID at byte 0, WireAlloyIndex at byte 1 and up to
 * four ASCII bytes of Name at bytes 2-5, with unused name bytes left zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WireAlloy : IEntity
    {
        public const int Length = 6;

        public string Name;
        public byte WireTypeID;
        public byte WireAlloyIndex;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            // The byte is widened to Int16 and only the first of its two bytes is copied, which on
            // a little-endian device is the original value.
            Buffer.BlockCopy( BitConverter.GetBytes( (Int16) WireTypeID ), 0, data, index, 1 );
            index++;

            Buffer.BlockCopy( BitConverter.GetBytes( (Int16) WireAlloyIndex ), 0, data, index, 1 );
            index++;

            byte[] name = System.Text.Encoding.ASCII.GetBytes( Name );
            Buffer.BlockCopy( name, 0, data, index, name.Length <= 4 ? name.Length : 4 );
            index += name.Length <= 4 ? name.Length : 4;

            return data;
        }
    }
}
