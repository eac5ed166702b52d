/*
 * Holds a start-ramp setting made of a sequence state ID, a timeout and exactly four enable
 * values. It converts to and from a fixed 12-byte layout: SeqStateID at bytes 0-1, Timeout at 2-3,
 * and the enables at 4-11. The four-element rule is checked by the constructor and by the Enables
 * setter. Both keep the caller's array itself, not a copy.
 */
using System;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using OpenNETCF.SqlBridge.DataObjects;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class StartRamp : IEntity
    {
        private short[] m_enables;
        public short SeqStateID;
        public short Timeout;
        /// <summary>
        /// 2 + 2 + 4 × 2 = 12 bytes.
        /// </summary>
        public static int Length = 12;

        public StartRamp()
        {
            this.m_enables = new short[4];
        }

        public StartRamp(short seqStateID, short timeout, short[] enables)
        {
            if (enables.Length != 4)
            {
                throw new ArgumentOutOfRangeException("enables", "Enables must be an array containing only 4 elements");
            }
            this.SeqStateID = seqStateID;
            this.Timeout = timeout;
            this.m_enables = enables;
        }

        public byte[] Serialize()
        {
            var msg = new byte[Length];
            int targetOffset = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(this.SeqStateID), 0, msg, targetOffset, 2);
            targetOffset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.Timeout), 0, msg, targetOffset, 2);
            targetOffset += 2;
            // The enables are staged in an 8-byte buffer. Four values fill it exactly, two bytes
            // each, in the device's byte order.
            var temp = new byte[8];
            int offset = 0;
            foreach (short num2 in this.m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(num2), 0, temp, offset, 2);
                offset += 2;
            }
            Buffer.BlockCopy(temp, 0, msg, targetOffset, 8);
            return msg;
        }

        public static StartRamp Deserialize(byte[] data)
        {
            int offset = 0;
            var info = new StartRamp();
            info.SeqStateID = BitConverter.ToInt16(data, offset);
            offset += 2;
            info.Timeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            info.Enables = new short[4];
            // Buffer.BlockCopy counts bytes even for a short[] target, so 8 bytes fill all four
            // elements. Data shorter than 12 bytes makes one of these reads throw.
            Buffer.BlockCopy(data, offset, info.Enables, 0, 8);
            return info;
        }

        public short[] Enables
        {
            get
            {
                return this.m_enables;
            }
            set
            {
                if (value.Length != 4)
                {
                    throw new ArgumentException("Must be length of 4");
                }
                this.m_enables = value;
            }
        }
    }
}
