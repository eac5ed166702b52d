/*
 * Writes one full sequence state from the shared view back to SQL Server CE. Process looks up the
 * view named in the message, reads SequenceState.Length bytes into a buffer and deserializes them.
 * It then binds every field to one UPDATE keyed on the record's own SeqStateID. The result carries
 * the view number, that id and the row count, so the sender sees zero when no row had the id. The
 * id in the message header is exposed by SequenceStateID but plays no part in the update.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Writes a whole SequenceState record read out of the shared view back to its
    /// SequenceStateList row: the write side of GetSequenceState.
    /// </summary>
    internal class SetSequenceState : Command
    {
        /// <summary>
        /// Byte offset of the 2-byte id in the message. GetViewNameOffset returns 6, which is this
        /// offset plus the id's two bytes, so the two values must change together.
        /// </summary>
        private const int c_seqStateIdOffset = 4;

        private const string UPDATE_SQL = "UPDATE SequenceStateList SET " +
                "SequenceState = @seqState, SmartEnable = @smart, TBDEnable = @tbd, SimpleEnable = @simple, ManualEnable = @manual, " +
                "Volts = @volts, VoltsMin = @voltsMin, VoltsMax = @voltsMax, Trim = @trim, TrimMin = @trimMin, TrimMax = @trimMax, " +
                "[Current] = @current, CurrentMin = @currentMin, CurrentMax = @currentMax, WFS = @wfs, WFSMin = @wfsMin, WFSMax = @wfsMax, " +
                "Inductance = @inductance, InductanceMin = @inductanceMin, InductanceMax = @inductanceMax, " +
                "SharpArc = @sharpArc, SharpArcMin = @sharpArcMin, SharpArcMax = @sharpArcMax, " +
                "RampByTime = @rampByTime, RampUp = @rampUp, RampDown = @rampDown, RetractMin = @retractMin, RetractMax = @retractMax, " +
                "Timeout = @timeout, TimeoutMin = @timeoutMin, TimeoutMax = @timeoutMax, ScheduleIn = @scheduleIn, ScheduleOut = @scheduleOut " +
                "WHERE SequenceStateID = @seqStateId";

        public SetSequenceState(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The view name follows the 2-byte sequence state id at byte 4.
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
            // GetView resolves ViewName to the mapped file and a view number, and the result
            // returns that number to the sender.
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // The buffer is exactly one record long, so one message carries one SequenceState
            // however large the view is.
            byte[] data = new byte[SequenceState.Length];
            file.Read(data, 0, data.Length);
            SequenceState s = SequenceState.Deserialize(data);

            // newId is taken from the record before the update runs, so it is reported even when
            // no row matches.
            result.newId = s.SeqStateID;

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@seqState", s.SeqState);
                // Enables is indexed 0 to 3 as Smart, TBD, Simple and Manual. A record with fewer
                // than four enables throws here, before anything is written.
                cmd.Parameters.AddWithValue("@smart", s.Enables[0]);
                cmd.Parameters.AddWithValue("@tbd", s.Enables[1]);
                cmd.Parameters.AddWithValue("@simple", s.Enables[2]);
                cmd.Parameters.AddWithValue("@manual", s.Enables[3]);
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
                cmd.Parameters.AddWithValue("@rampByTime", s.RampByTime);
                cmd.Parameters.AddWithValue("@rampUp", s.RampUp);
                cmd.Parameters.AddWithValue("@rampDown", s.RampDown);
                cmd.Parameters.AddWithValue("@retractMin", s.MinRetractCommand);
                cmd.Parameters.AddWithValue("@retractMax", s.MaxRetractCommand);
                cmd.Parameters.AddWithValue("@timeout", s.Timeout);
                cmd.Parameters.AddWithValue("@timeoutMin", s.MinTimeout);
                cmd.Parameters.AddWithValue("@timeoutMax", s.MaxTimeout);
                cmd.Parameters.AddWithValue("@scheduleIn", s.ScheduleIn);
                cmd.Parameters.AddWithValue("@scheduleOut", s.ScheduleOut);
                cmd.Parameters.AddWithValue("@seqStateId", s.SeqStateID);
                // 0 when no row has the id; nothing is inserted.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            // The using block has disposed the command, and DataStore.Connection is not closed
            // here.
            return result;
        }
    }
}
