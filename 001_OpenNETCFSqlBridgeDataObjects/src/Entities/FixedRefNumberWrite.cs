/*
 * Lays out a combo ID and a fixed reference number as a 4-byte record, combo ID first, and
 * rebuilds the pair from the same layout.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class FixedRefNumberWrite : IEntity
    {
        public static int Length = 4;
        public short Combo_id;
        public short Fixed_Reference_Number;

        public FixedRefNumberWrite() {}

        /// <summary>
        /// Arguments come reference number first and combo ID second, the reverse of the byte
        /// layout.
        /// </summary>
        public FixedRefNumberWrite(short fixed_reference_number, short combo_ID)
        {
            this.Combo_id = combo_ID;
            this.Fixed_Reference_Number = fixed_reference_number;
        }

        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.Combo_id), 0, bytes, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.Fixed_Reference_Number), 0, bytes, offset, 2);
            
            return bytes;
        }

        public static FixedRefNumberWrite Deserialize(byte[] data)
        {
            int offset = 0;

            FixedRefNumberWrite item = new FixedRefNumberWrite();


            // Reads the first two bytes as the combo ID, matching the order Serialize uses.
            item.Combo_id = BitConverter.ToInt16(data, offset);
            offset += 2;

            item.Fixed_Reference_Number = BitConverter.ToInt16(data, offset);
           

            return item;
        }

    }
}
