/*
 * Converts a wire type to and from 6 bytes: WireTypeID at byte 0, up to four ASCII bytes of Name
 * at bytes 1-4, and byte 5 left zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WireType : IEntity
    {
        public const int Length = 6;

        public string Name;
        public byte WireTypeID;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy( BitConverter.GetBytes( (Int16) WireTypeID ), 0, data, index, 1 );
            index++;

            byte[] name = System.Text.Encoding.ASCII.GetBytes( Name );
            Buffer.BlockCopy( name, 0, data, index, name.Length <= 4 ? name.Length : 4 );
            index += name.Length <= 4 ? name.Length : 4;

            data[ index ] = 0;

            return data;
        }

        public static WireType Deserialize( byte[] data )
        {
            WireType rec = new WireType();
            int index = 0;

            rec.WireTypeID = (byte) data.GetValue( index );
            index++;

            // This clears byte 5 in the caller's own array; data must hold at least 6 bytes.
            data[ 5 ] = 0;
            // Exactly four bytes are always decoded, so a short name keeps its zero padding: Name
            // "AB" serializes to bytes 1-4 as A, B, 0, 0 and reads back as "AB" followed by two
            // null characters.
            rec.Name = System.Text.Encoding.ASCII.GetString( data, index, 4 );

            return rec;
        }
    }
}
