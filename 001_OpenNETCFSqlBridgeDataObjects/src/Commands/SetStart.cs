/*
 * Copies the start state's settings from the shared view into its SequenceStateList row. Process
 * fetches the view named in the message and reads one StartSequenceState record of
 * StartSequenceState.Length bytes. It then updates the row whose SequenceStateID equals the
 * record's id. Columns outside the SET list, such as SequenceState and the ramp, retract and
 * schedule columns, keep their stored values. The result returns the view number, the record's id
 * and the number of rows changed.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Updates the start state's SequenceStateList row from the StartSequenceState record (the
    /// record GetStartSequenceState writes) read out of the shared view. Like SetCrater it sets the
    /// command values, their limits, the timeouts and the four enables.
    /// </summary>
    internal class SetStart : Command
    {
        /// <summary>
        /// Offset of the header id. Keep it consistent with GetViewNameOffset, which starts the
        /// view name two bytes later at 6.
        /// </summary>
        private const int c_seqStateIdOffset = 4;

        private const string UPDATE_SQL = "UPDATE SequenceStateList SET " +
                "Volts = @volts, VoltsMin = @voltsMin, VoltsMax = @voltsMax, Trim = @trim, TrimMin = @trimMin, TrimMax = @trimMax, " +
                "[Current] = @current, CurrentMin = @currentMin, CurrentMax = @currentMax, WFS = @wfs, WFSMin = @wfsMin, WFSMax = @wfsMax, " +
                "Inductance = @inductance, InductanceMin = @inductanceMin, InductanceMax = @inductanceMax, " +
                "SharpArc = @sharpArc, SharpArcMin = @sharpArcMin, SharpArcMax = @sharpArcMax, " +
                "Timeout = @timeout, TimeoutMin = @timeoutMin, TimeoutMax = @timeoutMax, " +
                "SmartEnable = @smart, TBDEnable = @tbd, SimpleEnable = @simple, ManualEnable = @manual " +
                "WHERE SequenceStateID = @seqStateId";

        public SetStart(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Fixed at 6, which is c_seqStateIdOffset 4 plus the 2-byte id, so a different header
        /// layout needs both values changed.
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

            // The buffer is sized to one record, so exactly one StartSequenceState is read from
            // the view per message.
            byte[] data = new byte[StartSequenceState.Length];
            file.Read(data, 0, data.Length);
            StartSequenceState s = StartSequenceState.Deserialize(data);

            // newId is reported even if the update matches nothing, because it is set before the
            // UPDATE runs.
            result.newId = s.SeqStateID;

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@volts", s.VoltsCommand);
                cmd.Parameters.AddWithValue("@voltsMin", s.MinVoltsCommand);
                cmd.Parameters.AddWithValue("@voltsMax", s.MaxVoltsCommand);
                cmd.Parameters.AddWithValue("@trim", s.TrimCommand);
                cmd.Parameters.AddWithValue("@trimMin", s.MinTrimCommand);
                cmd.Parameters.AddWithValue("@trimMax", s.MaxTrimCommand);
                cmd.Parameters.AddWithValue("@current", s.CurrentCommand);
                cmd.Parameters.AddWithValue("@currentMin", s.MinCurrentCommand);
                cmd.Parameters.AddWithValue("@currentMax", s.MaxCurrentCommand);
                cmd.Parameters.AddWithValue("@wfs", s.WFSCommand);
                cmd.Parameters.AddWithValue("@wfsMin", s.MinWFSCommand);
                cmd.Parameters.AddWithValue("@wfsMax", s.MaxWFSCommand);
                cmd.Parameters.AddWithValue("@inductance", s.InductanceCommand);
                cmd.Parameters.AddWithValue("@inductanceMin", s.MinInductanceCommand);
                cmd.Parameters.AddWithValue("@inductanceMax", s.MaxInductanceCommand);
                cmd.Parameters.AddWithValue("@sharpArc", s.SharpArcCommand);
                cmd.Parameters.AddWithValue("@sharpArcMin", s.MinSharpArcCommand);
                cmd.Parameters.AddWithValue("@sharpArcMax", s.MaxSharpArcCommand);
                cmd.Parameters.AddWithValue("@timeout", s.Timeout);
                cmd.Parameters.AddWithValue("@timeoutMin", s.MinTimeout);
                cmd.Parameters.AddWithValue("@timeoutMax", s.MaxTimeout);
                // Enables indices 0 to 3 map to Smart, TBD, Simple and Manual. Fewer than four
                // entries throws here, before anything is written.
                cmd.Parameters.AddWithValue("@smart", s.Enables[0]);
                cmd.Parameters.AddWithValue("@tbd", s.Enables[1]);
                cmd.Parameters.AddWithValue("@simple", s.Enables[2]);
                cmd.Parameters.AddWithValue("@manual", s.Enables[3]);
                cmd.Parameters.AddWithValue("@seqStateId", s.SeqStateID);
                // Rows changed. Zero means no SequenceStateList row had the record's id, and the
                // code does not treat that as an error.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
