/*
 * Writes wire-feed-speed and retract limits into one SequenceStateList row. Process opens the view
 * for the message and reads WFSMinMax.Length bytes from it. It deserializes them, formats the
 * sequence state ID and the four limits into UPDATE_SQL, and runs the statement. The result
 * carries the view number, that ID as newId, and the number of rows updated, which is 0 when no
 * row has that ID.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	#region SetWFSMinMax

	using System;
	using System.Data.SqlServerCe;
	using OpenNETCF.WindowsCE.Messaging;
	using OpenNETCF.IO;
	using OpenNETCF.SqlBridge.DataObjects.Entities;

	internal class SetWFSMinMax : Command
	{
		
		private const int c_seqStateIdOffset = 4;
		
		/// <summary>
		/// Placeholder {0} is the row key and comes first in the argument list, while the limits
		/// fill {1} to {4}.
		/// </summary>
		private const string UPDATE_SQL = "UPDATE SequenceStateList " +
		                                  "SET    WFSMin = {1}, " +
		                                  "WFSMax = {2}, " +
		                                  "RetractMin = {3}, " +
		                                  "RetractMax = {4} " +
		                                  "WHERE  SequenceStateID = {0}";

		public SetWFSMinMax(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			return 6;
		}
		
		public short SequenceStateID
		{
			// Reads the two bytes at offsets 4 and 5 of the message as an Int16.
			get { return BitConverter.ToInt16(this.MessageBytes, c_seqStateIdOffset); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			MemoryMappedFile p;

			// Load the Data Table
			result.viewNumber = ViewManager.GetView(this.ViewName, out p);
			
			byte[] data = new byte[WFSMinMax.Length]; 
			// The view must already hold a full WFSMinMax record at the position read from.
			p.Read(data, 0, data.Length);

			WFSMinMax log = WFSMinMax.Deserialize(data);
			
			string sqlLong = string.Empty;
			
			sqlLong = string.Format(UPDATE_SQL,
			                        log.SeqStateID, 
			                        log.MinWFSCommand, 
			                        log.MaxWFSCommand, 
			                        log.MinRetractCommand, 
			                        log.MaxRetractCommand);

			// newId reports the ID taken from the view's record.
			result.newId = log.SeqStateID;

			using (SqlCeCommand cmd = new SqlCeCommand(sqlLong, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
	}

	#endregion
}
