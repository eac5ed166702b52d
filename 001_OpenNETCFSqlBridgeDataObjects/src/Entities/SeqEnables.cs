/*
 * Pairs a sequence state id with exactly four 16-bit enable values and converts them to and from a
 * 10-byte layout: the id at bytes 0–1, then the four enables at bytes 2–9. The two-argument
 * constructor and the Enables setter reject any array whose length is not 4, and the default
 * constructor starts with four zeros.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class SeqEnables : IEntity
    {
        /// <summary>
        /// Length is a static field, not a constant, so any assignment to it changes the buffer
        /// size Serialize allocates.
        /// </summary>
        public static int Length = 10;

        public short Seq_State_ID;
        private short[] m_enables;

        public short[] Enables
        {
            get { return m_enables; }
            set
            {
                if (value.Length != 4) throw new ArgumentException("Must be length of 4");
                // The array is stored by reference, so later changes the caller makes to it show
                // up in this object.
                m_enables = value;
            }
        }

        public SeqEnables()
        {
            m_enables = new short[4];
        }

        public SeqEnables(short seq_state_ID, short[] enables)
        {
            if (enables.Length != 4) throw new ArgumentOutOfRangeException("enables",
                "Enables must be an array containing only 4 elements");
            Seq_State_ID = seq_state_ID;
            m_enables = enables;
        }

        public byte[] Serialize()
        {
            byte[] returnArray = new byte[Length];
            int offset = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(Seq_State_ID), 0, returnArray, offset, 2);
            offset += 2;
            // The four enables are packed into an 8-byte scratch buffer and then copied in after
            // the id. Four shorts fill the buffer exactly.
            var arrayBuffer = new byte[8];
            var arrayOffset = 0;
            foreach (var enable in m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(enable), 0, arrayBuffer, arrayOffset, 2);
                arrayOffset += 2;
            }
            Buffer.BlockCopy(arrayBuffer, 0, returnArray, offset, 8);
            return returnArray;
        }

        public static SeqEnables Deserialize(byte[] data)
        {
            int offset = 0;
            var returnValue = new SeqEnables();
            returnValue.Seq_State_ID = BitConverter.ToInt16(data, offset);
            offset += 2;
            returnValue.Enables = new short[4];
            // BlockCopy moves 8 raw bytes into the short array, giving four values in the
            // platform's byte order, the same layout Serialize writes.
            Buffer.BlockCopy(data, offset, returnValue.Enables, 0, 8);
            return returnValue;
        }
    }
}
