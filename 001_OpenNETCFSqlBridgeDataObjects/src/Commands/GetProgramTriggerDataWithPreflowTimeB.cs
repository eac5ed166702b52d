/*
 * Returns the trigger configuration and the preflow sequence-state settings for one weld number.
 * Process reads the weld number from the request. It joins WeldList to its WeldConfig row and to
 * the SequenceStateList row named by its PreflowID. It then copies each row's columns into a
 * ProgramTriggerDataWithPreflowTimeB record. Each record is serialized and written to the view
 * from ViewManager, and the view number and row count go back to the caller.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetProgramTriggerDataWithPreflowTimeB : Command
    {
        /// <summary>
        /// The Int32 weld number fills message bytes 4 to 7.
        /// </summary>
        const int WELD_NUMBER_OFFSET = 4;

        /// <summary>
        /// Both joins are inner, so a weld whose WeldConfigID or PreflowID has no matching row
        /// returns nothing. SequenceStateList.* brings every column of that table. Process reads
        /// those columns by name, so a renamed column makes the name lookup fail.
        /// </summary>
        const string SQL =
            "SELECT     WeldConfig.SeqSel, WeldConfig.TrigDualSched, WeldConfig.DualSchedule, WeldConfig.TrigProgSel, " +
            "           SequenceStateList.* " +
            "FROM       WeldList INNER JOIN WeldConfig ON " +
            "   WeldList.WeldConfigID = WeldConfig.WeldConfigID INNER JOIN SequenceStateList ON " +
            "   WeldList.PreflowID = SequenceStateList.SequenceStateID " +
            "WHERE      (WeldList.Weld_Number = {0})";

        public GetProgramTriggerDataWithPreflowTimeB(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Offset 8 is the first byte after that Int32.
        /// </summary>
        public override int GetViewNameOffset() { return 8; }

        private Int32 Weld_Number
        {
            // On a little-endian device the bytes 05 00 00 00 give 5, and the query filters on
            // Weld_Number = 5.
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, Weld_Number), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                // When several WeldList rows share the weld number, each one becomes its own
                // record in the view, in the order the reader returns them.
                while (rs.Read())
                {
                    ProgramTriggerDataWithPreflowTimeB ptd = new ProgramTriggerDataWithPreflowTimeB();

                    object value;
                    // Every numeric column is converted the same way: DBNull becomes 0, and a
                    // value outside the Int16 range makes Convert.ToInt16 throw, which stops the
                    // loop with the earlier records already written. The first four values come
                    // from WeldConfig and are stored as SequencerSelection, TDS, DS and TPS.
                    value = rs["SeqSel"];
                    ptd.SequencerSelection = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TrigDualSched"];
                    ptd.TDS = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["DualSchedule"];
                    ptd.DS = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TrigProgSel"];
                    ptd.TPS = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    // From here on, the columns come from the preflow SequenceStateList row.
                    value = rs["SequenceStateID"];
                    ptd.SeqStateID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SequenceState"];
                    ptd.SeqState = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SmartEnable"];
                    ptd.SmartEnable = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TBDEnable"];
                    ptd.TBDEnable = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SimpleEnable"];
                    ptd.SimpleEnable = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["ManualEnable"];
                    ptd.ManualEnable = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    // Each command setting is read as three columns: the value, then its minimum,
                    // then its maximum. This holds for volts, trim, current, WFS, inductance and
                    // sharp arc.
                    value = rs["Volts"];
                    ptd.VoltsCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["VoltsMin"];
                    ptd.MinVoltsCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["VoltsMax"];
                    ptd.MaxVoltsCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["Trim"];
                    ptd.TrimCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TrimMin"];
                    ptd.MinTrimCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TrimMax"];
                    ptd.MaxTrimCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["Current"];
                    ptd.CurrentCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["CurrentMin"];
                    ptd.MinCurrentCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["CurrentMax"];
                    ptd.MaxCurrentCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["WFS"];
                    ptd.WFSCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["WFSMin"];
                    ptd.MinWFSCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["WFSMax"];
                    ptd.MaxWFSCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["Inductance"];
                    ptd.InductanceCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["InductanceMin"];
                    ptd.MinInductanceCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["InductanceMax"];
                    ptd.MaxInductanceCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SharpArc"];
                    ptd.SharpArcCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SharpArcMin"];
                    ptd.MinSharpArcCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["SharpArcMax"];
                    ptd.MaxSharpArcCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    // RampbyTime is the only Boolean field. DBNull gives false, and for a numeric
                    // column Convert.ToBoolean returns true for any nonzero value.
                    value = rs["RampbyTime"];
                    ptd.RampByTime = value is DBNull ? false : Convert.ToBoolean(value);
                    value = rs["RampUp"];
                    ptd.RampUp = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["RampDown"];
                    ptd.RampDown = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    // For retract, only the minimum and maximum columns are read; there is no
                    // value column.
                    value = rs["RetractMin"];
                    ptd.MinRetractCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["RetractMax"];
                    ptd.MaxRetractCommand = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TimeOut"];
                    ptd.Timeout = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TimeOutMin"];
                    ptd.MinTimeout = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["TimeOutMax"];
                    ptd.MaxTimeout = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["ScheduleIn"];
                    ptd.ScheduleIn = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["ScheduleOut"];
                    ptd.ScheduleOut = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    // Each record is serialized, written and then flushed to the view before the
                    // next row is read.
                    byte[] buff = ptd.Serialize();

                    file.Write(buff, 0, buff.Length);
                    file.Flush();

                    results.recordsAffected++;
                }
                rs.Close();
            }
            return results;
        }
    }
}
