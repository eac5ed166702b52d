using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The retract sequence state, the same 68-byte record as StartSequenceState: the id and state,
    /// four enables, 18 command shorts, a 2-byte RampByTime slot, then nine shorts.
    /// </summary>
    class RetractSequenceState : IEntity
    {
        public static int Length = 68;

        public short SeqStateID;
        public short SeqState;
        private short[] m_enables;
        public short VoltsCommand, MinVoltsCommand, MaxVoltsCommand;
        public short TrimCommand, MinTrimCommand, MaxTrimCommand;
        public short CurrentCommand, MinCurrentCommand, MaxCurrentCommand;
        public short WFSCommand, MinWFSCommand, MaxWFSCommand;
        public short InductanceCommand, MinInductanceCommand, MaxInductanceCommand;
        public short SharpArcCommand, MinSharpArcCommand, MaxSharpArcCommand;
        public bool RampByTime;
        public short RampUp, RampDown;
        public short MinRetractCommand, MaxRetractCommand;
        public short Timeout, MinTimeout, MaxTimeout;
        public short ScheduleIn, ScheduleOut;

        public RetractSequenceState(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand, bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout, short scheduleIn, short scheduleOut)
        {
            if (enables.Length != 4)
                throw new ArgumentOutOfRangeException("enables", "Enables must be an array containing only 4 elements");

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
        /// Writes each value in BitConverter byte order, 2 bytes a value; RampByTime takes one byte
        /// of its 2-byte slot.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int i = 0;

            short[] head = new short[] { SeqStateID, SeqState, m_enables[0], m_enables[1], m_enables[2], m_enables[3],
                VoltsCommand, MinVoltsCommand, MaxVoltsCommand, TrimCommand, MinTrimCommand, MaxTrimCommand,
                CurrentCommand, MinCurrentCommand, MaxCurrentCommand, WFSCommand, MinWFSCommand, MaxWFSCommand,
                InductanceCommand, MinInductanceCommand, MaxInductanceCommand, SharpArcCommand, MinSharpArcCommand, MaxSharpArcCommand };
            foreach (short s in head)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(s), 0, data, i, 2);
                i += 2;
            }

            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, data, i, 1);
            i += 2;

            short[] tail = new short[] { RampUp, RampDown, MinRetractCommand, MaxRetractCommand, Timeout, MinTimeout, MaxTimeout, ScheduleIn, ScheduleOut };
            foreach (short s in tail)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(s), 0, data, i, 2);
                i += 2;
            }

            return data;
        }
    }
}
