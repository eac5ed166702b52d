using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The WeldSequenceState class represents a row in the Weld_Sequence_State table in the 
    /// system database. 
    /// </summary>
    internal class WeldSequenceState : IEntity
    {
        #region Members

        // ==============================

        private short[] m_enables;
        /// <summary>SeqStateID</summary>
        public short SeqStateID;
        /// <summary>SeqState</summary>
        public short SeqState;
        /// <summary>VoltsCommand</summary>
        public short VoltsCommand;
        /// <summary>MinVoltsCommand</summary>
        public short MinVoltsCommand;
        /// <summary>MaxVoltsCommand</summary>
        public short MaxVoltsCommand;
        /// <summary>TrimCommand</summary>
        public short TrimCommand;
        /// <summary>MinTrimCommand</summary>
        public short MinTrimCommand;
        /// <summary>MaxTrimCommand</summary>
        public short MaxTrimCommand;
        /// <summary>CurrentCommand</summary>
        public short CurrentCommand;
        /// <summary>MinCurrentCommand</summary>
        public short MinCurrentCommand;
        /// <summary>MaxCurrentCommand</summary>
        public short MaxCurrentCommand;
        /// <summary>WFSCommand</summary>
        public short WFSCommand;
        /// <summary>MinWFSCommand</summary>
        public short MinWFSCommand;
        /// <summary>MaxWFSCommand</summary>
        public short MaxWFSCommand;
        /// <summary>InductanceCommand</summary>
        public short InductanceCommand;
        /// <summary>MinInductanceCommand</summary>
        public short MinInductanceCommand;
        /// <summary>MaxInductanceCommand</summary>
        public short MaxInductanceCommand;
        /// <summary>SharpArcCommand</summary>
        public short SharpArcCommand;
        /// <summary>MinSharpArcCommand</summary>
        public short MinSharpArcCommand;
        /// <summary>MaxSharpArcCommand</summary>
        public short MaxSharpArcCommand;
        /// <summary>RampTimeOrRate</summary>
        public bool RampByTime;
        /// <summary>RampUp</summary>
        public short RampUp;
        /// <summary>RampDown</summary>
        public short RampDown;
        /// <summary>MinRetractCommand</summary>
        public short MinRetractCommand;
        /// <summary>MaxRetractCommand</summary>
        public short MaxRetractCommand;
        /// <summary>Timeout</summary>
        public short Timeout;
        /// <summary>MinTimeout</summary>
        public short MinTimeout;
        /// <summary>MaxTimeout</summary>
        public short MaxTimeout;
        /// <summary>ScheduleIn</summary>
        public short ScheduleIn;
        /// <summary>ScheduleOut</summary>
        public short ScheduleOut;

        // ==============================

        /// <summary>
        /// Gets or sets the enables highway values. These must be in
        /// ascending order (i.e. [0] = 'Enable 1', [1] = 'Enable 2', [2] = 'Enable 3', [3] = 'Enable 4'
        /// </summary>
        public short[] Enables
        {
            // Returns the stored array itself, not a copy, so a caller can change element values
            // in place and the next Serialize writes them.
            get { return m_enables; }
            set 
            {
                // Keeps the four-element rule that Serialize's 8-byte enables block depends on. A
                // null value fails here with NullReferenceException from reading Length, not with
                // ArgumentException.
                if (value.Length != 4)
                    throw new ArgumentException("Must be length of 4");
                // Keeps the caller's array by reference, so later changes the caller makes to it
                // also change this object.
                m_enables = value; 
            }
        }

        /// <summary>
        /// Instantiates a new weld sequence state object
        /// </summary>
        public WeldSequenceState()
        {
            // Starts with four zeroed enables, so an object built this way already meets the
            // four-element rule. Every other field starts at 0 or false.
            m_enables = new short[4];
        }

        /// <summary>
        /// Instantiates a new weld sequence state object
        /// </summary>
        public WeldSequenceState(short seqStateID, short seqState, short[] enables, short voltsCommand, short minVoltsCommand,
            short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, 
            short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, 
            short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, 
            short minSharpArcCommand, short maxSharpArcCommand, bool rampTimeOrRate, short rampUp, short rampDown, 
            short minRetractCommand, short maxRetractCommand, short timeout, short minTimeout, short maxTimeout,
            short scheduleIn, short scheduleOut)
        {
            // Same four-element rule as the Enables setter, but reported as
            // ArgumentOutOfRangeException. A null array throws NullReferenceException from the
            // Length read.
            if (enables.Length != 4)
                throw new ArgumentOutOfRangeException("enables", "Enables must be an array containing only 4 elements");

            // Each parameter is copied to its matching field. Unlike in Serialize and Deserialize,
            // the order of these assignments has no effect on the byte layout.
            SeqStateID = seqStateID;
            SeqState = seqState;
            // Assigned to the field directly, skipping the setter, because the length was checked
            // above. The caller's array is kept by reference.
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
            // The rampTimeOrRate parameter is stored in RampByTime, the only bool field. Serialize
            // gives it one byte inside a two-byte slot.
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
        /// Returns a byte array with the weld seq state data
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            // The zero-filled buffer takes its size from the static Length, 68. That is 34
            // two-byte slots in machine byte order, filled from offset 0 in the order of the
            // writes below.
            byte[] ss = new byte[Length];
            int index = 0;
            // SeqStateID takes bytes 0–1 and SeqState takes bytes 2–3.
            Buffer.BlockCopy(BitConverter.GetBytes(this.SeqStateID), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.SeqState), 0, ss, index, sizeof(short));
            index += sizeof(short);
            
            // The four enables are packed into a temporary 8-byte block in array order. For
            // example, enables {1, 2, 3, 4} become 01 00 02 00 03 00 04 00 on a little-endian
            // machine.
            byte[] enables = new byte[8];
            int i = 0;
            // Relies on m_enables having exactly four elements, which the setter and the
            // constructors enforce, so the loop fills the 8 bytes exactly.
            foreach (short e in this.m_enables)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(e), 0, enables, i, sizeof(short));
                i += sizeof(short);
            }

            // The block occupies bytes 4–11, matching the 8-byte copy Deserialize makes back into
            // Enables.
            Buffer.BlockCopy(enables, 0, ss, index, 8);
            index += 8;

            // From offset 12, each quantity is a command value followed by its minimum and
            // maximum: volts 12–16, trim 18–22, current 24–28, WFS 30–34, inductance 36–40 and
            // sharp arc 42–46.
            Buffer.BlockCopy(BitConverter.GetBytes(this.VoltsCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinVoltsCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxVoltsCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.TrimCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinTrimCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxTrimCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.CurrentCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinCurrentCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxCurrentCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.WFSCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinWFSCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxWFSCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.InductanceCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinInductanceCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxInductanceCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.SharpArcCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinSharpArcCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxSharpArcCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            // GetBytes(bool) gives a single byte, 1 for true and 0 for false, which is copied to
            // offset 48.
            Buffer.BlockCopy(BitConverter.GetBytes(this.RampByTime), 0, ss, index, sizeof(byte));
            // Advances by two, not one, so byte 49 stays zero and every following field keeps an
            // even offset. Deserialize skips the same two bytes.
            index += sizeof(short);
            // The remaining fields follow in two-byte steps: RampUp at 50, RampDown at 52, retract
            // minimum and maximum at 54 and 56, the timeout triple at 58–62, and ScheduleIn at 64.
            Buffer.BlockCopy(BitConverter.GetBytes(this.RampUp), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.RampDown), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinRetractCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxRetractCommand), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.Timeout), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MinTimeout), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.MaxTimeout), 0, ss, index, sizeof(short));
            index += sizeof(short);
            Buffer.BlockCopy(BitConverter.GetBytes(this.ScheduleIn), 0, ss, index, sizeof(short));
            index += sizeof(short);
            // ScheduleOut fills bytes 66–67, the end of the 68-byte buffer, so index is not
            // advanced again.
            Buffer.BlockCopy(BitConverter.GetBytes(this.ScheduleOut), 0, ss, index, sizeof(short));

            // A new array is returned on each call and holds copies of the values, so later field
            // changes do not alter it.
            return ss;
        }

        /// <summary>
        /// Deserializes an array of bytes into a WeldSequenceState object
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static WeldSequenceState Deserialize(byte[] data)
        {
            // Reads the same 68-byte layout Serialize writes, in the same order. Data shorter than
            // that makes BitConverter or Buffer.BlockCopy throw partway through, and no object is
            // returned.
            int index = 0;
            // Built with the parameterless constructor, whose enables array is replaced below.
            WeldSequenceState ws = new WeldSequenceState();

            // Offsets must match Serialize's: SeqStateID comes from bytes 0–1 and SeqState from
            // bytes 2–3.
            ws.SeqStateID = BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.SeqState = BitConverter.ToInt16(data, index);
            index += sizeof(short);
            // A fresh four-element array goes through the setter, replacing the one the
            // constructor made, and passes its length check.
            ws.Enables = new short[4];
            // Buffer.BlockCopy counts offsets and length in bytes even for a short array, so the 8
            // bytes at offsets 4–11 fill all four elements in machine byte order. Because
            // ws.Enables returns the stored array, the copy lands in the object.
            Buffer.BlockCopy(data, index, ws.Enables, 0, 8);
            // Moves index to 12, the first command value.
            index += sizeof(short) * 4;
            // Command values, each followed by its minimum and maximum, run from offset 12 through
            // 47, three two-byte fields per quantity.
            ws.VoltsCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinVoltsCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxVoltsCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.TrimCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinTrimCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxTrimCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.CurrentCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinCurrentCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxCurrentCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.WFSCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinWFSCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxWFSCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.InductanceCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinInductanceCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxInductanceCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.SharpArcCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinSharpArcCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxSharpArcCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            // ToBoolean reads only byte 48 and returns true for any nonzero value.
            ws.RampByTime= BitConverter.ToBoolean(data, index);
            // Also skips the pad byte 49, keeping the offsets aligned with Serialize.
            index += sizeof(short);
            // From offset 50, the reads step by two through ScheduleIn at 64.
            ws.RampUp= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.RampDown= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinRetractCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxRetractCommand= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.Timeout = BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MinTimeout = BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.MaxTimeout = BitConverter.ToInt16(data, index);
            index += sizeof(short);
            ws.ScheduleIn= BitConverter.ToInt16(data, index);
            index += sizeof(short);
            // ScheduleOut is read from bytes 66–67, the last slot.
            ws.ScheduleOut = BitConverter.ToInt16(data, index);

            // Returns a new object; the input array is only read, never changed.
            return ws;
        }

        /// <summary>
        ///=34 sizeof(short) slots; the bool takes one slot
        /// </summary>
        public static int Length = 68;

        #endregion 
    }
}
