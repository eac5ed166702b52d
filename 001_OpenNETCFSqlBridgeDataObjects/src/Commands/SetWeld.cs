/*
 * Saves a weld state's settings from the shared view into SequenceStateList. Process resolves the
 * view named in the message, reads Weld.Length bytes and deserializes one Weld record. It then
 * runs a single UPDATE keyed on that record's SeqStateID. SequenceState, the enable flags and the
 * ramp, retract and schedule columns are left as stored. The result holds the view number, the
 * record's id and the number of rows changed.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Updates one weld state's SequenceStateList row from a Weld record read out of the shared
    /// view: the command values, their limits and the timeouts (the record has no enables).
    /// </summary>
    internal class SetWeld : Command
    {
        /// <summary>
        /// Position of the id in the header. GetViewNameOffset's 6 is this 4 plus the id's 2 bytes.
        /// </summary>
        private const int c_seqStateIdOffset = 4;

        private const string UPDATE_SQL = "UPDATE SequenceStateList SET " +
                "Volts = @volts, VoltsMin = @voltsMin, VoltsMax = @voltsMax, Trim = @trim, TrimMin = @trimMin, TrimMax = @trimMax, " +
                "[Current] = @current, CurrentMin = @currentMin, CurrentMax = @currentMax, WFS = @wfs, WFSMin = @wfsMin, WFSMax = @wfsMax, " +
                "Inductance = @inductance, InductanceMin = @inductanceMin, InductanceMax = @inductanceMax, " +
                "SharpArc = @sharpArc, SharpArcMin = @sharpArcMin, SharpArcMax = @sharpArcMax, " +
                "Timeout = @timeout, TimeoutMin = @timeoutMin, TimeoutMax = @timeoutMax " +
                "WHERE SequenceStateID = @seqStateId";

        public SetWeld(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Must stay two past c_seqStateIdOffset, or the view name would overlap the id bytes.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Read from message bytes 4 and 5; Process keys the update on the id inside the record.
        /// </summary>
        public short SequenceStateID
        {
            get { return BitConverter.ToInt16(MessageBytes, c_seqStateIdOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // The buffer is sized to a single Weld record, so one message carries one record.
            byte[] data = new byte[Weld.Length];
            file.Read(data, 0, data.Length);
            Weld w = Weld.Deserialize(data);

            // newId is set before the UPDATE, so the id is returned even when no row matches.
            result.newId = w.SeqStateID;

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@volts", w.VoltsCommand);
                cmd.Parameters.AddWithValue("@voltsMin", w.MinVoltsCommand);
                cmd.Parameters.AddWithValue("@voltsMax", w.MaxVoltsCommand);
                cmd.Parameters.AddWithValue("@trim", w.TrimCommand);
                cmd.Parameters.AddWithValue("@trimMin", w.MinTrimCommand);
                cmd.Parameters.AddWithValue("@trimMax", w.MaxTrimCommand);
                cmd.Parameters.AddWithValue("@current", w.CurrentCommand);
                cmd.Parameters.AddWithValue("@currentMin", w.MinCurrentCommand);
                cmd.Parameters.AddWithValue("@currentMax", w.MaxCurrentCommand);
                cmd.Parameters.AddWithValue("@wfs", w.WFSCommand);
                cmd.Parameters.AddWithValue("@wfsMin", w.MinWFSCommand);
                cmd.Parameters.AddWithValue("@wfsMax", w.MaxWFSCommand);
                cmd.Parameters.AddWithValue("@inductance", w.InductanceCommand);
                cmd.Parameters.AddWithValue("@inductanceMin", w.MinInductanceCommand);
                cmd.Parameters.AddWithValue("@inductanceMax", w.MaxInductanceCommand);
                cmd.Parameters.AddWithValue("@sharpArc", w.SharpArcCommand);
                cmd.Parameters.AddWithValue("@sharpArcMin", w.MinSharpArcCommand);
                cmd.Parameters.AddWithValue("@sharpArcMax", w.MaxSharpArcCommand);
                cmd.Parameters.AddWithValue("@timeout", w.Timeout);
                cmd.Parameters.AddWithValue("@timeoutMin", w.MinTimeout);
                cmd.Parameters.AddWithValue("@timeoutMax", w.MaxTimeout);
                cmd.Parameters.AddWithValue("@seqStateId", w.SeqStateID);
                // Zero when the record's id matches no row. No row is inserted and no error is
                // raised.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            // The using block has disposed the command, and the shared connection is left as it
            // was.
            return result;
        }
    }
}
