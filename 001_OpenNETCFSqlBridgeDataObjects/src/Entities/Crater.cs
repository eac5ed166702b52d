/*
 * Converts a crater state's 26 short fields to a 52-byte array and back. Serialize gathers the
 * fields into a short array in a fixed order and copies it out in one block. Deserialize copies
 * the bytes back into a short array and assigns the fields by index. Both methods depend on that
 * one order, so a new field needs matching edits to the array literal, the index assignments and
 * Length.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// 52-byte crater record of 26 shorts: SeqStateID, the four enables (Smart, TBD, Simple,
    /// Manual), the 18 command values (volts, trim, current, WFS, inductance and sharp arc, each
    /// with its min and max) and Timeout, MinTimeout, MaxTimeout.
    /// </summary>
    internal class Crater : IEntity
    {
        /// <summary>
        /// 26 values × 2 bytes = 52; both methods copy exactly this many bytes.
        /// </summary>
        public const int Length = 26 * 2;

        public short SeqStateID;
        /// <summary>
        /// The enables take positions 1 to 4 of the packed order. Serialize reads elements 0 to 3,
        /// so an array shorter than four throws IndexOutOfRangeException.
        /// </summary>
        public short[] Enables = new short[4];
        public short VoltsCommand, MinVoltsCommand, MaxVoltsCommand;
        public short TrimCommand, MinTrimCommand, MaxTrimCommand;
        public short CurrentCommand, MinCurrentCommand, MaxCurrentCommand;
        public short WFSCommand, MinWFSCommand, MaxWFSCommand;
        public short InductanceCommand, MinInductanceCommand, MaxInductanceCommand;
        public short SharpArcCommand, MinSharpArcCommand, MaxSharpArcCommand;
        public short Timeout, MinTimeout, MaxTimeout;

        public byte[] Serialize()
        {
            // The position of each value in this list sets its place in the record: element i
            // lands at byte 2 × i. For example, Timeout is element 23, so it fills bytes 46 and
            // 47.
            short[] values = new short[] { SeqStateID, Enables[0], Enables[1], Enables[2], Enables[3],
                VoltsCommand, MinVoltsCommand, MaxVoltsCommand, TrimCommand, MinTrimCommand, MaxTrimCommand,
                CurrentCommand, MinCurrentCommand, MaxCurrentCommand, WFSCommand, MinWFSCommand, MaxWFSCommand,
                InductanceCommand, MinInductanceCommand, MaxInductanceCommand, SharpArcCommand, MinSharpArcCommand, MaxSharpArcCommand,
                Timeout, MinTimeout, MaxTimeout };
            byte[] data = new byte[Length];
            // BlockCopy counts bytes, in the machine's byte order, as BitConverter does.
            Buffer.BlockCopy(values, 0, data, 0, Length);
            return data;
        }

        public static Crater Deserialize(byte[] data)
        {
            short[] v = new short[26];
            // Input shorter than 52 bytes makes BlockCopy throw an ArgumentException. Any bytes
            // past 52 are ignored.
            Buffer.BlockCopy(data, 0, v, 0, Length);

            Crater entity = new Crater();
            entity.SeqStateID = v[0];
            // Elements 1 to 4 are copied into the four-element array that each new Crater already
            // holds.
            Array.Copy(v, 1, entity.Enables, 0, 4);
            entity.VoltsCommand = v[5]; entity.MinVoltsCommand = v[6]; entity.MaxVoltsCommand = v[7];
            entity.TrimCommand = v[8]; entity.MinTrimCommand = v[9]; entity.MaxTrimCommand = v[10];
            entity.CurrentCommand = v[11]; entity.MinCurrentCommand = v[12]; entity.MaxCurrentCommand = v[13];
            entity.WFSCommand = v[14]; entity.MinWFSCommand = v[15]; entity.MaxWFSCommand = v[16];
            entity.InductanceCommand = v[17]; entity.MinInductanceCommand = v[18]; entity.MaxInductanceCommand = v[19];
            entity.SharpArcCommand = v[20]; entity.MinSharpArcCommand = v[21]; entity.MaxSharpArcCommand = v[22];
            entity.Timeout = v[23]; entity.MinTimeout = v[24]; entity.MaxTimeout = v[25];
            return entity;
        }
    }
}
