/*
 * Looks up one weld's configuration flags together with its preflow sequence state and writes each
 * matching row into a memory-mapped view as a serialized ProgramTriggerDataWithPreflowTime record.
 * The constructor keeps the raw message bytes, and Weld_Number reads the weld number from them.
 * Process formats that number into the query, opens the view for the message, and copies each
 * row's columns into an entity, turning DBNull into 0 or false. It serializes each entity, writes
 * and flushes it to the map, and returns the view number and the count of records written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	#region GetProgramTriggerDataWithPreflowTimeA

	public class GetProgramTriggerDataWithPreflowTimeA : Command
	{

		private const int WELD_NUMBER_OFFSET = 4;
		/// <summary>
		/// The join follows WeldList.PreflowID into SequenceStateList, so the sequence-state
		/// columns returned are the weld's preflow state and not any other state. {0} is replaced
		/// by the weld number as text. SequenceStateList.* brings in every column of that table,
		/// and the loop below reads them by name, so renaming a column there breaks the matching
		/// read.
		/// </summary>
		private const string SQL = "SELECT     WeldConfig.SeqSel, WeldConfig.TrigDualSched, WeldConfig.DualSchedule, WeldConfig.TrigProgSel, " +
								   "           SequenceStateList.* " +
								   "FROM       WeldList INNER JOIN WeldConfig ON " +
								   "        WeldList.WeldConfigID = WeldConfig.WeldConfigID INNER JOIN SequenceStateList ON " +
								   "        WeldList.PreflowID = SequenceStateList.SequenceStateID " +
								   "WHERE      (WeldList.Weld_Number = {0})";

		public GetProgramTriggerDataWithPreflowTimeA(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			// 8 is the first byte after the Int32 weld number, which occupies offsets 4 to 7 of
			// the message.
			return 8;
		}

		private int Weld_Number
		{
			// Reads four bytes at offset 4 as an Int32 in machine byte order. The message must
			// hold at least 8 bytes, or BitConverter throws.
			get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			// Insensitive asks SQL Server CE for rows that do not reflect changes made to the
			// tables while the loop reads them.
			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, this.Weld_Number), DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile map;
				object obj;

				//Load the Data Table
				result.viewNumber = ViewManager.GetView(this.ViewName, out map);
				
				// When no row matches the weld number, nothing is written and recordsAffected
				// stays 0. The view is still opened and its number is still returned.
				while (resultSet.Read())
				{
					ProgramTriggerDataWithPreflowTime entity = new ProgramTriggerDataWithPreflowTime();
					
					obj = resultSet["SeqSel"];
					// Every short field follows this rule: DBNull gives 0, otherwise
					// Convert.ToInt16, which throws OverflowException for values outside -32768 to
					// 32767.
					entity.SequencerSelection = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TrigDualSched"];
					entity.TDS = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["DualSchedule"];
					entity.DS = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TrigProgSel"];
					entity.TPS = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SequenceStateID"];
					entity.SeqStateID = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SequenceState"];
					entity.SeqState = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SmartEnable"];
					entity.SmartEnable = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TBDEnable"];
					entity.TBDEnable = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SimpleEnable"];
					entity.SimpleEnable = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["ManualEnable"];
					entity.ManualEnable = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["Volts"];
					entity.VoltsCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["VoltsMin"];
					entity.MinVoltsCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["VoltsMax"];
					entity.MaxVoltsCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["Trim"];
					entity.TrimCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TrimMin"];
					entity.MinTrimCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TrimMax"];
					entity.MaxTrimCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["Current"];
					entity.CurrentCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["CurrentMin"];
					entity.MinCurrentCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["CurrentMax"];
					entity.MaxCurrentCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["WFS"];
					entity.WFSCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["WFSMin"];
					entity.MinWFSCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["WFSMax"];
					entity.MaxWFSCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["Inductance"];
					entity.InductanceCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["InductanceMin"];
					entity.MinInductanceCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["InductanceMax"];
					entity.MaxInductanceCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SharpArc"];
					entity.SharpArcCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SharpArcMin"];
					entity.MinSharpArcCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["SharpArcMax"];
					entity.MaxSharpArcCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["RampbyTime"];
					// RampbyTime is the only column converted to bool. DBNull gives false, and a
					// numeric value gives true when it is nonzero.
					entity.RampByTime = (obj is DBNull) ? false : Convert.ToBoolean(obj);

					obj = resultSet["RampUp"];
					entity.RampUp = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["RampDown"];
					entity.RampDown = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["RetractMin"];
					entity.MinRetractCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["RetractMax"];
					entity.MaxRetractCommand = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TimeOut"];
					entity.Timeout = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TimeOutMin"];
					entity.MinTimeout = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["TimeOutMax"];
					entity.MaxTimeout = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["ScheduleIn"];
					entity.ScheduleIn = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["ScheduleOut"];
					entity.ScheduleOut = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					byte[] data = entity.Serialize();

					// Each row is written and flushed on its own, so two matching rows leave two
					// serialized records in the view, one after the other.
					map.Write(data, 0, data.Length);
					map.Flush();

					// Counts records written to the view, not rows changed in the database.
					result.recordsAffected++;
				}

				resultSet.Close();

				return result;
			}
		}		
	}

	#endregion
}
