/*
 * Holds one weld sequence state: an ID, a state value, four enable flags, and command values with
 * minimum and maximum limits. It converts this to and from a fixed 68-byte record. Serialize and
 * Deserialize walk the same field order and offsets, so any change to one must be mirrored in the
 * other and in Length. Every value is a two-byte short in BitConverter's native byte order, except
 * RampByTime, which fills one byte of a two-byte slot.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class WeldSequenceStateA : IEntity
    {
        /// <summary>
        /// The size adds up as 2 + 2 + 8 for the ID, state and enables, 18 × 2 for the six command
        /// triples, 2 for RampByTime, and 4 + 4 + 6 + 4 for ramp, retract, timeout and schedule,
        /// which gives 68.
        /// </summary>
        public static int Length = 68;

        /// <summary>
        /// Starts with a zeroed four-element enables array, so Serialize can run on a new instance.
        /// </summary>
        public WeldSequenceStateA()
        {
            m_enables = new short[4];
        }

        /// <summary>
        /// Fills every field from the arguments. The enables array is stored by reference, not
        /// copied, so later changes to the caller's array show up in this entity.
        /// </summary>
        public WeldSequenceStateA(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand,
            short trimCommand, short minTrimCommand, short maxTrimCommand,
            short currentCommand, short minCurrentCommand, short maxCurrentCommand,
            short wFSCommand, short minWFSCommand, short maxWFSCommand,
            short inductanceCommand, short minInductanceCommand, short maxInductanceCommand,
            short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand,
            bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand,
            short timeout, short minTimeout, short maxTimeout, short scheduleIn, short scheduleOut)
        {
            // Serialize stages the enables in an 8-byte array. A fifth element would overrun it,
            // and fewer than four would shift nothing but leave zeros.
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

        public short SeqStateID;
        public short SeqState;

        short[] m_enables;
        /// <summary>
        /// Returns the stored array itself, so callers can change individual flags in place.
        /// </summary>
        public short[] Enables
        {
            get { return m_enables; }
            set 
            {
                // Only a four-element array is accepted. A null value fails on the Length access
                // before the assignment.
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
        /// Serialized as one byte (1 for true, 0 for false) followed by an unused zero byte.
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

	    #region IEntity Members

        /// <summary>
        /// Writes the fields at fixed offsets: ID at 0, state at 2, enables at 4 to 11, volts at
        /// 12, 14, 16, trim at 18 to 22, current at 24 to 28, WFS at 30 to 34, inductance at 36 to
        /// 40, sharp arc at 42 to 46, RampByTime at 48, ramp up and down at 50 and 52, retract at
        /// 54 and 56, timeout at 58 to 62, and schedule in and out at 64 and 66.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] buff = new byte[WeldSequenceStateA.Length];
            int offset = 0;

            // BitConverter uses the machine's byte order, so the record is only portable to
            // readers on the same endianness.
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, buff, offset, 2);
            offset += 2;

            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, buff, offset, 2);
            offset += 2;

            // The four enables go into a temporary 8-byte array first, two bytes each, then into
            // the buffer in one copy.
            byte[] enables = new byte[8];
            int enableIndex = 0;
            foreach (short s in m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(s), 0, enables, enableIndex, 2);
                enableIndex += 2;
            }
            Buffer.BlockCopy(enables, 0, buff, offset, 8);
            offset += 8;

            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, buff, offset, 2);
            offset += 2;
            // BitConverter.GetBytes(bool) yields a single byte. Offset still advances by 2, so
            // RampUp lands at 50 and byte 49 stays zero from the array's initialization.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, buff, offset, 1);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, buff, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, buff, offset, 2);
            offset += 2;
            // This last field fills bytes 66 and 67, ending exactly at Length, so no offset
            // increment follows.
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, buff, offset, 2);            

            return buff;
        }

        /// <summary>
        /// Reverses Serialize field by field at the same offsets. The input must hold at least 68
        /// bytes, or the final BitConverter reads at offset 66 throw.
        /// </summary>
        public static WeldSequenceStateA Deserialize(byte[] data)
        {
            int offset = 0;

            WeldSequenceStateA entity = new WeldSequenceStateA();
            entity.SeqStateID = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.SeqState = BitConverter.ToInt16(data, offset);
            offset += 2;
            // Assigning through the property passes the four-element check.
            entity.Enables = new short[4];
            // Buffer.BlockCopy counts in bytes, so 8 bytes fill all four shorts in native byte
            // order, matching how Serialize wrote them.
            Buffer.BlockCopy(data, offset, entity.Enables, 0, 8);
            offset += 8;
            entity.VoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.TrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.CurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.WFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.InductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.SharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            // ToBoolean looks only at byte 48: any nonzero value reads as true, and byte 49 is
            // skipped.
            entity.RampByTime = BitConverter.ToBoolean(data, offset);
            offset += 2;
            entity.RampUp = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.RampDown = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinRetractCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxRetractCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.Timeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MinTimeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.MaxTimeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            entity.ScheduleIn = BitConverter.ToInt16(data, offset);
            offset += 2;
            // Reads bytes 66 and 67, the last two of the record.
            entity.ScheduleOut = BitConverter.ToInt16(data, offset);

            return entity;
        }
	    #endregion
    }
}
