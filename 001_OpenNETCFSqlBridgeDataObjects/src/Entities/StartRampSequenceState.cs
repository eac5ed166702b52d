/*
 * Holds one start-ramp sequence state record and converts it to and from a fixed 68-byte layout.
 * Serialize writes every field in declaration order, each short as two bytes in the device's byte
 * order, and Deserialize reads the same offsets back, so the two methods must change together. The
 * four-element Enables array and the one-byte RampByTime flag are the only fields that are not a
 * single short. The Enables setter and the full constructor both enforce exactly four enable
 * values.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class StartRampSequenceState : IEntity
    {
        /// <summary>
        /// Serialize sizes its buffer from this; the offsets it writes end with ScheduleOut at
        /// bytes 66-67, which makes 68. It is a writable static rather than a const, so assigning
        /// it changes the size of every later Serialize buffer.
        /// </summary>
        public static int Length = 68;

        public short SeqStateID;
        public short SeqState;
        /// <summary>
        /// Backing store for Enables; kept at exactly four shorts, which Serialize writes as bytes
        /// 4-11.
        /// </summary>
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

        public short[] Enables
        {
            get { return m_enables; }
            set
            {
                // Any length other than 4 is rejected here, so the 8-byte staging copy in
                // Serialize always fits; a null value throws when its Length is read.
                if (value.Length != 4) throw new ArgumentException("Must be length of 4");
                m_enables = value;
            }
        }

        /// <summary>
        /// Allocates four zero enables so a default instance can be serialized, or filled by
        /// Deserialize, without further setup; every other field starts at zero or false.
        /// </summary>
        public StartRampSequenceState()
        {
            m_enables = new short[4];
        }

        /// <summary>
        /// Sets every field at once; rampTimeOrRate becomes RampByTime.
        /// </summary>
        public StartRampSequenceState(short seqStateID,
                              short seqState,
                              short[] enables,
                              short voltsCommand,
                              short minVoltsCommand,
                              short maxVoltsCommand,
                              short trimCommand,
                              short minTrimCommand,
                              short maxTrimCommand,
                              short currentCommand,
                              short minCurrentCommand,
                              short maxCurrentCommand,
                              short wFSCommand,
                              short minWFSCommand,
                              short maxWFSCommand,
                              short inductanceCommand,
                              short minInductanceCommand,
                              short maxInductanceCommand,
                              short sharpArcCommand,
                              short minSharpArcCommand,
                              short maxSharpArcCommand,
                              bool rampTimeOrRate,
                              short rampUp,
                              short rampDown,
                              short minRetractCommand,
                              short maxRetractCommand,
                              short timeout,
                              short minTimeout,
                              short maxTimeout,
                              short scheduleIn,
                              short scheduleOut)
        {
            // Checked before any field is set; a wrong-length array here raises
            // ArgumentOutOfRangeException, whereas the same mistake through the Enables setter
            // raises ArgumentException.
            if (enables.Length != 4)
                throw new ArgumentOutOfRangeException("enables", "Enables must be an array containing only 4 elements");

            SeqStateID = seqStateID;
            SeqState = seqState;
            // The caller's array is stored by reference, so later changes the caller makes to it
            // show up in this object.
            Enables = enables;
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
        /// Layout: SeqStateID 0-1, SeqState 2-3, Enables 4-11, then the volts, trim, current, WFS,
        /// inductance and sharp-arc triples (command, min, max) at 12-47, RampByTime 48, RampUp 50,
        /// RampDown 52, retract min and max at 54 and 56, the timeout triple at 58-63, ScheduleIn
        /// 64 and ScheduleOut 66.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] data = new byte[Length];

            int i = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, data, i, 2);
            i += 2;

            // need to convert the array to a consecutive set of bytes
            byte[] enables = new byte[8];
            int j = 0;
            foreach (short s in Enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(s), 0, enables, j, 2);
                j += 2;
            }
            Buffer.BlockCopy(enables, 0, data, i, 8);
            i += 8;

            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, data, i, 2);
            i += 2;
            // BitConverter.GetBytes(bool) yields one byte, 1 for true and 0 for false, which goes
            // to byte 48; the index still advances by 2, leaving byte 49 zero so RampUp and the
            // later shorts keep even offsets.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, data, i, 1);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, data, i, 2);
            i += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, data, i, 2);
            i += 2;
            // The last field fills bytes 66-67, the end of the 68-byte buffer, so the index is not
            // advanced.
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, data, i, 2);

            return data;
        }

        /// <summary>
        /// Rebuilds an instance by reading the offsets Serialize wrote; data must hold at least 68
        /// bytes or BitConverter throws on a read past the end, and any bytes beyond 68 are
        /// ignored.
        /// </summary>
        public static StartRampSequenceState Deserialize(byte[] data)
        {
            int i = 0;
            StartRampSequenceState res = new StartRampSequenceState();

            // set the seqstateid
            res.SeqStateID = BitConverter.ToInt16(data, i);
            i += 2;
            res.SeqState = BitConverter.ToInt16(data, i);
            i += 2;

            // need to convert the byte array back to the short
            res.Enables = new short[4];
            Buffer.BlockCopy(data, i, res.Enables, 0, 8);
            i += 8;

            res.VoltsCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinVoltsCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxVoltsCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.TrimCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinTrimCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxTrimCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.CurrentCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinCurrentCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxCurrentCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.WFSCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinWFSCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxWFSCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.InductanceCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinInductanceCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxInductanceCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.SharpArcCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinSharpArcCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxSharpArcCommand = BitConverter.ToInt16(data, i);
            i += 2;
            // Only byte 48 is read, and any nonzero value gives true; byte 49 is skipped to match
            // the 2-byte step in Serialize.
            res.RampByTime = BitConverter.ToBoolean(data, i);
            i += 2;
            res.RampUp = BitConverter.ToInt16(data, i);
            i += 2;
            res.RampDown = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinRetractCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxRetractCommand = BitConverter.ToInt16(data, i);
            i += 2;
            res.Timeout = BitConverter.ToInt16(data, i);
            i += 2;
            res.MinTimeout = BitConverter.ToInt16(data, i);
            i += 2;
            res.MaxTimeout = BitConverter.ToInt16(data, i);
            i += 2;
            res.ScheduleIn = BitConverter.ToInt16(data, i);
            i += 2;
            res.ScheduleOut = BitConverter.ToInt16(data, i);

            return res;
        }
    }
}
