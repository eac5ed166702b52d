/*
 * Holds one sequence state's weld settings and converts them to and from a fixed 44-byte record.
 * The settings are a state ID plus a value, minimum and maximum for each of seven quantities:
 * volts, trim, current, WFS, inductance, sharp arc and timeout. All 22 fields are 16-bit values
 * stored in declaration order at two-byte steps. Serialize and Deserialize must therefore list the
 * fields in the same sequence, because reordering either side shifts every later value.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class Weld : IEntity
    {
        /// <summary>
        /// Stored at bytes 0 and 1 of the record.
        /// </summary>
        public short SeqStateID;

        /// <summary>
        /// Each command group below takes six bytes, in the order value, minimum, maximum; the
        /// volts group sits at bytes 2 to 7.
        /// </summary>
        public short VoltsCommand;
        public short MinVoltsCommand;
        public short MaxVoltsCommand;

        /// <summary>
        /// The trim group spans bytes 8 to 13.
        /// </summary>
        public short TrimCommand;
        public short MinTrimCommand;
        public short MaxTrimCommand;

        /// <summary>
        /// The current group spans bytes 14 to 19.
        /// </summary>
        public short CurrentCommand;
        public short MinCurrentCommand;
        public short MaxCurrentCommand;

        /// <summary>
        /// The WFS group spans bytes 20 to 25.
        /// </summary>
        public short WFSCommand;
        public short MinWFSCommand;
        public short MaxWFSCommand;

        /// <summary>
        /// The inductance group spans bytes 26 to 31.
        /// </summary>
        public short InductanceCommand;
        public short MinInductanceCommand;
        public short MaxInductanceCommand;

        /// <summary>
        /// The sharp arc group spans bytes 32 to 37.
        /// </summary>
        public short SharpArcCommand;
        public short MinSharpArcCommand;
        public short MaxSharpArcCommand;

        /// <summary>
        /// The timeout group spans bytes 38 to 43, ending exactly at Length 44.
        /// </summary>
        public short Timeout;
        public short MinTimeout;
        public short MaxTimeout;

        /// <summary>
        /// Deserialize uses this constructor to create an empty instance and then fills the fields
        /// one by one.
        /// </summary>
        public Weld() { }

        /// <summary>
        /// Parameters follow the same order as the byte layout, so an argument list can be checked
        /// directly against Serialize.
        /// </summary>
        public Weld(short seqStateID, short voltsCommand, short minVoltsCommand, short maxVoltsCommand, short trimCommand, short minTrimCommand, short maxTrimCommand, short currentCommand, short minCurrentCommand, short maxCurrentCommand, short wFSCommand, short minWFSCommand, short maxWFSCommand, short inductanceCommand, short minInductanceCommand, short maxInductanceCommand, short sharpArcCommand, short minSharpArcCommand, short maxSharpArcCommand, short timeout, short minTimeout, short maxTimeout)
        {
            this.SeqStateID = seqStateID;
            this.VoltsCommand = voltsCommand;
            this.MinVoltsCommand = minVoltsCommand;
            this.MaxVoltsCommand = maxVoltsCommand;
            this.TrimCommand = trimCommand;
            this.MinTrimCommand = minTrimCommand;
            this.MaxTrimCommand = maxTrimCommand;
            this.CurrentCommand = currentCommand;
            this.MinCurrentCommand = minCurrentCommand;
            this.MaxCurrentCommand = maxCurrentCommand;
            this.WFSCommand = wFSCommand;
            this.MinWFSCommand = minWFSCommand;
            this.MaxWFSCommand = maxWFSCommand;
            this.InductanceCommand = inductanceCommand;
            this.MinInductanceCommand = minInductanceCommand;
            this.MaxInductanceCommand = maxInductanceCommand;
            this.SharpArcCommand = sharpArcCommand;
            this.MinSharpArcCommand = minSharpArcCommand;
            this.MaxSharpArcCommand = maxSharpArcCommand;
            this.Timeout = timeout;
            this.MinTimeout = minTimeout;
            this.MaxTimeout = maxTimeout;
        }

        #region IEntity Members

        /// <summary>
        /// Builds the record by copying each field's two bytes and then advancing offset by 2. For
        /// example, MaxTimeout is the 22nd field, so it is written at offset 21 × 2 = 42 and fills
        /// bytes 42 and 43.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offset = 0;

            // BlockCopy copies the two-byte array that GetBytes returns into the record at the
            // current offset.
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.SeqStateID), 0, buffer, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.VoltsCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinVoltsCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxVoltsCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.TrimCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinTrimCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxTrimCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.CurrentCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinCurrentCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxCurrentCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.WFSCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinWFSCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxWFSCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.InductanceCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinInductanceCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxInductanceCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.SharpArcCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinSharpArcCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxSharpArcCommand), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.Timeout), 0, buffer, offset, 2);
            offset += 2;
        
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MinTimeout), 0, buffer, offset, 2);
            offset += 2;
        
            // No offset increment follows this copy, since nothing is written after the last
            // field.
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.MaxTimeout), 0, buffer, offset, 2);
        
            return buffer;
        }

        /// <summary>
        /// Reads the fields back in the same order and platform byte order. A null array throws, as
        /// does an array shorter than 44 bytes once the offset passes its end. Bytes beyond 44 are
        /// ignored.
        /// </summary>
        public static Weld Deserialize(byte[] data)
        {
            int offset = 0;

            Weld retVal = new Weld();

            // Each read takes bytes offset and offset+1, so zero-based field n comes from bytes 2n
            // and 2n+1; for example, VoltsCommand is field 1 and comes from bytes 2 and 3.
            retVal.SeqStateID = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.VoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxVoltsCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.TrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxTrimCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.CurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxCurrentCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.WFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxWFSCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.InductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxInductanceCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.SharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MaxSharpArcCommand = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.Timeout = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.MinTimeout = BitConverter.ToInt16(data, offset);
            offset += 2;

            // Offset is 42 here, the last two-byte pair inside Length.
            retVal.MaxTimeout = BitConverter.ToInt16(data, offset);

            return retVal;
        }

        /// <summary>
        /// Length is a mutable static that sizes the Serialize buffer and must equal 22 fields × 2
        /// bytes. A smaller value makes BlockCopy throw, and a larger one leaves trailing zero
        /// bytes.
        /// </summary>
        static public int Length = 44;
        #endregion
    }
}
