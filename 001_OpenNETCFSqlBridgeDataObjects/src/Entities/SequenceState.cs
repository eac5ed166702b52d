/*
 * Holds one welding sequence state, with its commanded values and their limits, and converts it to
 * and from a fixed 68-byte record. Serialize and Deserialize walk the same layout in the same
 * order. The layout is: the identifier and state, four enable words, eighteen command values in
 * value/min/max triples, a two-byte slot holding the ramp flag, then nine more 16-bit values. All
 * 16-bit values use host byte order. The enables array must hold four elements, which both the
 * property setter and the full constructor check.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class SequenceState : IEntity
    {
        /// <summary>
        /// Backing array for Enables. Serialize writes it as exactly eight bytes, so it must keep
        /// four elements.
        /// </summary>
        private short[] m_enables;

        public short SeqStateID;
        public short SeqState;
        public short[] Enables
        {
            get
            {
                return m_enables;
            }
            set 
            {
                // A null array throws NullReferenceException at this Length check rather than
                // ArgumentException. The setter stores the caller's array itself, so later changes
                // the caller makes to it show up in this object.
                if (value.Length != 4) throw new ArgumentException("Must be length of 4");
                m_enables = value;
            }
        }
        public short VoltsCommand;
        public short MinVoltsCommand;
        public short MaxVoltsCommand;
        public short TrimCommand;
        public short MinTrimCommand;
        public short MaxTrimCommand;
        public short CurrentCommand;
        public short MinCurrentCommand;
        public short MaxCurrentCommand;
        public short WFSCommand;
        public short MinWFSCommand;
        public short MaxWFSCommand;
        public short InductanceCommand;
        public short MinInductanceCommand;
        public short MaxInductanceCommand;
        public short SharpArcCommand;
        public short MinSharpArcCommand;
        public short MaxSharpArcCommand;
        /// <summary>
        /// Stored in the record as one byte followed by a zero byte that is never written.
        /// </summary>
        public bool RampByTime;
        public short RampUp;
        public short RampDown;
        public short MinRetractCommand;
        public short MaxRetractCommand;
        public short Timeout;
        public short MinTimeout;
        public short MaxTimeout;
        public short ScheduleIn;
        public short ScheduleOut;

        /// <summary>
        /// Starts with four zero enables so Serialize works on a default instance.
        /// </summary>
        public SequenceState()
        {
            m_enables = new short[4];
        }

        public SequenceState(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand, bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout, short scheduleIn, short scheduleOut)
        {
            // The array is checked before any field is set, so a wrong-length array leaves nothing
            // assigned. A null array throws NullReferenceException here. The array is kept by
            // reference, not copied.
            if (enables.Length != 4) throw new ArgumentOutOfRangeException("enables", "Enables must be an array containing only 4 elements");

            SeqStateID = seqStateID;
            SeqState = seqState;
            m_enables = enables;
            VoltsCommand = voltsCommand;
            MinVoltsCommand = minVoltsCommand;
            MaxVoltsCommand = maxVoltsCommand;
            TrimCommand = trimCommand;
            MinTrimCommand = minTrimCommand;
            MaxTrimCommand = maxTrimCommand;
            CurrentCommand = currentCommand;
            MinCurrentCommand = minCurrentCommand;
            MaxCurrentCommand = maxCurrentCommand;
            WFSCommand = wFSCommand;
            MinWFSCommand = minWFSCommand;
            MaxWFSCommand = maxWFSCommand;
            InductanceCommand = inductanceCommand;
            MinInductanceCommand = minInductanceCommand;
            MaxInductanceCommand = maxInductanceCommand;
            SharpArcCommand = sharpArcCommand;
            MinSharpArcCommand = minSharpArcCommand;
            MaxSharpArcCommand = maxSharpArcCommand;
            RampByTime = rampTimeOrRate;
            RampUp = rampUp;
            RampDown = rampDown;
            MinRetractCommand = minRetractCommand;
            MaxRetractCommand = maxRetractCommand;
            Timeout = timeout;
            MinTimeout = minTimeout;
            MaxTimeout = maxTimeout;
            ScheduleIn = scheduleIn;
            ScheduleOut = scheduleOut;
        }


        public byte[] Serialize()
        {
            // The buffer is sized from Length. The writes below end at offset 67, so at the value
            // 68 every byte is covered.
            byte[] bytes = new byte[Length];
            int pos = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, bytes, pos, 2);
            pos += 2;

            // The four enables are gathered into an eight-byte scratch buffer, two bytes each in
            // array order, and then placed at offsets 4 to 11.
            byte[] temp = new byte[8];
            int tempPos = 0;
            foreach (short enable in m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(enable), 0, temp, tempPos, 2);
                tempPos += 2;
            }
            Buffer.BlockCopy(temp, 0, bytes, pos, 8);
            pos += 8;

            // Each command is followed by its minimum and maximum: six triples of two bytes each,
            // filling offsets 12 to 47.
            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, bytes, pos, 2);
            pos += 2;
            // BitConverter.GetBytes(bool) yields a single byte, 1 for true and 0 for false. pos
            // still advances by 2, so offset 49 stays zero and RampUp starts at offset 50.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, bytes, pos, 1); //one byte for bool
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, bytes, pos, 2);
            pos += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, bytes, pos, 2);
            pos += 2;
            // ScheduleOut occupies offsets 66 and 67, the last two bytes of the 68-byte record.
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, bytes, pos, 2);

            return bytes;
        }

        /// <summary>
        /// Reads the layout that Serialize writes, so Deserialize(x.Serialize()) reproduces every
        /// field. data must hold at least 68 bytes. A shorter array makes BitConverter or
        /// Buffer.BlockCopy throw partway through, and no instance is returned. Bytes past offset
        /// 67 are ignored.
        /// </summary>
        public static SequenceState Deserialize(byte[] data)
        {
            int pos = 0;

            SequenceState instance = new SequenceState();

            // Field order and offsets mirror Serialize, so changing one without the other breaks
            // the round trip.
            instance.SeqStateID = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.SeqState = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.Enables = new short[4];
            // Enables returns the array just assigned, so BlockCopy fills its four shorts directly
            // from offsets 4 to 11 in host byte order.
            Buffer.BlockCopy(data, pos, instance.Enables, 0, 8);
            pos += 8;
            instance.VoltsCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinVoltsCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxVoltsCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.TrimCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinTrimCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxTrimCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.CurrentCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinCurrentCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxCurrentCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.WFSCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinWFSCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxWFSCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.InductanceCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinInductanceCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxInductanceCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.SharpArcCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinSharpArcCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxSharpArcCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            // ToBoolean reads only the byte at offset 48 and treats any nonzero value as true. The
            // byte at offset 49 is skipped.
            instance.RampByTime = BitConverter.ToBoolean(data, pos);
            pos += 2;
            instance.RampUp = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.RampDown = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinRetractCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxRetractCommand = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.Timeout = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MinTimeout = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.MaxTimeout = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.ScheduleIn = BitConverter.ToInt16(data, pos);
            pos += 2;
            instance.ScheduleOut = BitConverter.ToInt16(data, pos);

            return instance;
        }

        /// <summary>
        /// Size of the serialized record in bytes: 2 + 2 + 8 + 36 + 2 + 18 = 68.
        /// </summary>
        public static int Length = 68;
    }
}
