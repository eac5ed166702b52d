/*
 * Represents one weld sequence state and converts it to and from a fixed 68-byte array in the
 * platform's byte order. It holds IDs, four enable flags, command values with min/max limits, and
 * ramp, retract, timeout and schedule values. Serialize and Deserialize walk the same fields at
 * the same offsets, so they must change together; a field added or moved in one but not the other
 * shifts every later value. Enables must hold four elements, which the setter and the full
 * constructor both check.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class WeldSequenceStateB : IEntity
    {
        public short SeqStateID;

        public short SeqState;

        /// <summary>
        /// This is the backing array for Enables; every assignment path keeps it at exactly four
        /// elements, which Serialize relies on to fill its 8-byte slot.
        /// </summary>
        private short[] m_enables;

        public short[] Enables
        {
            get { return m_enables; }
            set
            {
                // A null value throws NullReferenceException here, and an accepted array is stored
                // by reference, not copied.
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
        /// Serialized as a single byte in a two-byte slot at offset 48.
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
        /// Length is a static field, not a constant, and Serialize sizes its buffer from it. It
        /// must stay 68: 4 bytes of IDs, 8 of enables, 18 shorts up to offset 48, a 2-byte slot for
        /// RampByTime, then 9 more shorts.
        /// </summary>
        public static int Length = 68;

        public WeldSequenceStateB()
        {
            m_enables = new short[4];
        }

        /// <summary>
        /// Keeps the caller's enables array by reference, so later changes to that array show in
        /// this entity; a length other than 4 throws ArgumentOutOfRangeException, unlike the
        /// setter's ArgumentException.
        /// </summary>
        public WeldSequenceStateB(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand,
                                  short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand,
                                  short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand,
                                  bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout,
                                  short scheduleIn, short scheduleOut)
        {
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

        /// <summary>
        /// Writes each field at a fixed offset: SeqStateID 0, SeqState 2, Enables 4 to 11, the
        /// volts, trim, current, WFS, inductance and sharp-arc triples 12 to 47, RampByTime 48,
        /// then the ramp, retract, timeout and schedule values 50 to 67.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] bytes = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, bytes, offset, 2); offset += 2;

            // Enables are staged in an 8-byte buffer and copied in one block; with four shorts,
            // the loop fills the buffer exactly.
            byte[] tempvals = new byte[8];
            int tempoffset = 0;
            foreach (short val in m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(val), 0, tempvals, tempoffset, 2);
                tempoffset += 2;
            }
            Buffer.BlockCopy(tempvals, 0, bytes, offset, 8);
            offset += 8;

            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, bytes, offset, 2); offset += 2;
            // GetBytes(bool) gives one byte, 1 for true and 0 for false; only that byte is copied
            // but the offset moves by 2, so byte 49 stays zero.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, bytes, offset, 1); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, bytes, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, bytes, offset, 2); offset += 2;
            // The last field ends at byte 67, so the offset is not advanced.
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, bytes, offset, 2);

            return bytes;
        }

        /// <summary>
        /// Reads the same offsets that Serialize writes; data must be at least 68 bytes long,
        /// otherwise a BitConverter or BlockCopy call throws partway through.
        /// </summary>
        public static WeldSequenceStateB Deserialize(byte[] data)
        {
            int offset = 0;
            WeldSequenceStateB result = new WeldSequenceStateB();

            result.SeqStateID = BitConverter.ToInt16(data, offset); offset += 2;
            result.SeqState = BitConverter.ToInt16(data, offset); offset += 2;
            // Assigning through the setter enforces the four-element rule before the raw copy
            // below.
            result.Enables = new short[4];
            // Buffer.BlockCopy copies raw bytes into the short array, giving the same platform
            // byte order that BitConverter.GetBytes wrote.
            Buffer.BlockCopy(data, offset, result.Enables, 0, 8); offset += 8;
            result.VoltsCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinVoltsCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxVoltsCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.TrimCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinTrimCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxTrimCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.CurrentCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinCurrentCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxCurrentCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.WFSCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinWFSCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxWFSCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.InductanceCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinInductanceCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxInductanceCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.SharpArcCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinSharpArcCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxSharpArcCommand = BitConverter.ToInt16(data, offset); offset += 2;
            // ToBoolean reads only byte 48 and treats any nonzero value as true; byte 49 is
            // skipped.
            result.RampByTime = BitConverter.ToBoolean(data, offset); offset += 2;
            result.RampUp = BitConverter.ToInt16(data, offset); offset += 2;
            result.RampDown = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinRetractCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxRetractCommand = BitConverter.ToInt16(data, offset); offset += 2;
            result.Timeout = BitConverter.ToInt16(data, offset); offset += 2;
            result.MinTimeout = BitConverter.ToInt16(data, offset); offset += 2;
            result.MaxTimeout = BitConverter.ToInt16(data, offset); offset += 2;
            result.ScheduleIn = BitConverter.ToInt16(data, offset); offset += 2;
            result.ScheduleOut = BitConverter.ToInt16(data, offset);

            return result;
        }
    }
}
