/*
 * Inserts or updates one WeldConfig row from a WeldFileConfig record read out of a memory-mapped
 * view. A WeldConfigID of -1 in the message selects an insert. The new key is taken from the
 * current maximum, and its three boolean flags are stored as 1 or 0. Any other ID selects an
 * update keyed by the record's own WeldConfigId. Either way one statement runs, and the result
 * carries the view number, the row's ID and the number of rows affected.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	#region SetWeldFileConfig

	internal class SetWeldFileConfig : Command
	{
		
		private const int c_weldConfigIDOffset = 4;
		
		/// <summary>
		/// The ID is written explicitly instead of being generated by the database, so the caller
		/// must supply the next free value.
		/// </summary>
		private const string INSERT_SQL = "INSERT INTO WeldConfig (WeldConfigID, SeqSel, TrigDualSched,             "+
		                                                         "DualSchedule, TrigProgSel) " +
		                                  "VALUES      ({0}, {1}, {2}, {3}, {4})";
		private const string UPDATE_SQL = "UPDATE WeldConfig " +
		                                  "SET    SeqSel = {1}, TrigDualSched = {2}, DualSchedule = {3}, TrigProgSel = {4} " +
		                                  "WHERE  WeldConfigID = {0}";
		/// <summary>
		/// Reading MAX and then inserting are two separate statements. The new key is only free if
		/// nothing else inserts between them.
		/// </summary>
		private const string LAST_ID = "SELECT MAX(WeldConfigID) FROM      WeldConfig";

		public SetWeldFileConfig(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			return 6;
		}
		
		/// <summary>
		/// Reads an Int16 from offsets 4 and 5 of the message. The value -1 there means insert.
		/// </summary>
		public short WeldConfigID
		{
			get { return BitConverter.ToInt16(this.MessageBytes, c_weldConfigIDOffset); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			MemoryMappedFile p;

			// Load the Data Table
			result.viewNumber = ViewManager.GetView(this.ViewName, out p);
			
			// Reads exactly WeldFileConfig.Length bytes from the view for deserialization.
			byte[] data = new byte[WeldFileConfig.Length]; 
			p.Read(data, 0, data.Length);

			WeldFileConfig log = WeldFileConfig.Deserialize(data);
			
			string sqlLong = string.Empty;
			
			if(WeldConfigID == -1)
			{
				//This is an insert
				using(SqlCeCommand cmd = new SqlCeCommand(LAST_ID, DataStore.Connection))
				{
					// The new ID is the current maximum plus one. On an empty table, DBNull
					// is taken as 0, which gives an ID of 1.
					object max = cmd.ExecuteScalar();
					short lastId = max is DBNull ? (short)0 : Convert.ToInt16(max);
					// For example, a table whose highest ID is 7 gets 8. A maximum of 32767 cannot
					// be incremented without wrapping to -32768.
					lastId++;
					// The boolean fields become 1 or 0 so they can be formatted into the SQL text
					// as numbers.
					sqlLong = string.Format(INSERT_SQL, 
					                        lastId, 
					                        log.SequencerSelection, 
					                        (log.TriggerDualScheule ? 1 : 0), 
					                        (log.DualSchedule ? 1 : 0), 
					                        (log.TriggerProgramSelect ? 1 : 0));
					result.newId = lastId;
				}
			}
			else
			{
				// This is an update
				sqlLong = string.Format(UPDATE_SQL,
				                        log.WeldConfigId, 
				                        log.SequencerSelection, 
				                        (log.TriggerDualScheule ? 1 : 0), 
				                        (log.DualSchedule ? 1 : 0), 
				                        (log.TriggerProgramSelect ? 1 : 0));

				// Updates report the record's existing ID, while inserts report the newly computed
				// one.
				result.newId = log.WeldConfigId;
			}

			using (SqlCeCommand cmd = new SqlCeCommand(sqlLong, DataStore.Connection))
			{
				// On the update path, 0 here means no WeldConfig row had that ID.
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
	}

	#endregion
}
