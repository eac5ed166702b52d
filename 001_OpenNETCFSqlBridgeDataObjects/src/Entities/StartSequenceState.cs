/*
 * Holds one start-sequence state record and converts it to and from a fixed 68-byte block.
 * Serialize and Deserialize walk the same field order at two bytes per short. The four Enables
 * values are packed as one 8-byte run, and RampByTime takes one byte plus a zero pad. The two
 * methods must change together to stay compatible, and byte order is the platform's because both
 * sides use BitConverter and Buffer.BlockCopy.
 */
using System;
using System.Text;
using System.Data;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class StartSequenceState : IEntity
    {
        /// <summary>
        /// Always holds exactly four entries: the default constructor allocates four, and both the
        /// other constructor and the Enables setter reject any other length. Serialize relies on
        /// this to fit them in 8 bytes.
        /// </summary>
        short[] m_enables;

        public short SeqStateID;
        public short SeqState;

        /// <summary>
        /// The getter returns the internal array itself, so callers can change element values in
        /// place but not the length.
        /// </summary>
        public short[] Enables
        {
            get { return m_enables; }
            // The array is stored as given, not copied, so later changes the caller makes to its
            // elements show through here. A null value fails at the Length check with
            // NullReferenceException.
            set
            {
                if (value.Length != 4)
                    throw new ArgumentException("Must be length of 4");
                m_enables = value;
            }
        }
        /// <summary>
        /// Each command comes with Min and Max bounds, and nothing here checks that a value lies
        /// between them.
        /// </summary>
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
        /// Counts 34 two-byte slots: SeqStateID, SeqState, four enables, eighteen values from
        /// VoltsCommand to MaxSharpArcCommand, the padded RampByTime, and nine values from RampUp
        /// to ScheduleOut, giving 68 bytes. Serialize allocates exactly this many bytes, and
        /// Deserialize reads up to this offset.
        /// </summary>
        public static int Length = 34 * sizeof(short);

        /// <summary>
        /// Leaves every field at zero or false with a four-zero Enables array, which Deserialize
        /// then overwrites.
        /// </summary>
        public StartSequenceState()
        {
            m_enables = new short[4];
        }

        public StartSequenceState(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand, bool rampTimeOrRate, short rampUp, short rampDown, short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout, short scheduleIn, short scheduleOut)
        {
            // Checked before any field is set, so a bad length leaves nothing assigned, and a null
            // enables throws NullReferenceException here instead. The rampTimeOrRate parameter
            // lands in RampByTime.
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
        /// Writes fields in declaration order at a running offset, each short as two bytes from
        /// BitConverter.GetBytes. On a little-endian device, SeqStateID 258 becomes bytes 02 01 at
        /// offsets 0 and 1.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, data, offset, 2);
            offset += 2;
            // Enables go into a scratch 8-byte buffer first and are then copied to offsets 4 to
            // 11. The four-entry rule on m_enables keeps j within 8.
            byte[] enables = new byte[8];
            int j = 0;
            foreach (short t in m_enables)
                {
                Buffer.BlockCopy(BitConverter.GetBytes(t), 0, enables, j, 2);
                j += 2;
                }
            Buffer.BlockCopy(enables, 0, data, offset, 8);
            offset += 8;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, data, offset, 2);
            offset += 2;
            // GetBytes on a bool gives one byte, 1 for true and 0 for false, so only offset 48 is
            // written. Offset 49 keeps the zero from the new array.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, data, offset, 1); //1 byte plus 1 padding
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, data, offset, 2);
            offset += 2;
            // ScheduleOut fills offsets 66 and 67, the last two bytes of the 68-byte buffer. A new
            // field needs Length raised and a matching read in Deserialize.
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, data, offset, 2);
            return data;
        }

        /// <summary>
        /// Reads the same layout that Serialize writes. The data must hold at least 68 bytes, or
        /// BitConverter or Buffer.BlockCopy throws an argument exception partway through, and bytes
        /// past 68 are ignored. A null array also throws.
        /// </summary>
        public static StartSequenceState Deserialize(byte[] data)
        {
            int offset = 0;
            StartSequenceState sss = new StartSequenceState();
            sss.SeqStateID = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.SeqState = BitConverter.ToInt16(data, offset);
            offset += 2;
            // Assigned through the property so the length rule applies, and this replaces the
            // array the default constructor made.
            sss.Enables = new short[4];
            // Copies raw bytes straight into the short array, so each entry takes the platform
            // byte order, matching what BitConverter.GetBytes wrote.
            Buffer.BlockCopy(data, offset, sss.Enables, 0, 8);
            offset += 8;
            sss.VoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.TrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.CurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.WFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.InductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.SharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            // Reads only offset 48, where any nonzero byte counts as true, and the step of 2 skips
            // the pad byte at 49.
            sss.RampByTime = BitConverter.ToBoolean(data, offset); //1 byte plus 1 padding
            offset += 2;
            sss.RampUp = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.RampDown = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinRetractCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxRetractCommand = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.Timeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MinTimeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.MaxTimeout = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.ScheduleIn = BitConverter.ToInt16(data, offset);
            offset += 2;
            sss.ScheduleOut = BitConverter.ToInt16(data, offset);
            return sss;
        }
    }
}
