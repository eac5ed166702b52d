/*
 * Writes the four enable flags of one sequence state. Process reads SeqEnables.Length bytes from
 * the shared view, deserializes them and updates the SequenceStateList row with the record's ID.
 * It returns that ID and the affected row count.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;


namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class SetSeqEnables : Command 
	{
        private const string UPDATE_SQL = @"UPDATE SequenceStateList SET SmartEnable = {1}, TBDEnable = {2}, SimpleEnable = {3}, ManualEnable = {4} WHERE SequenceStateID = {0}";

		private const int c_seq_state_IDOffset = 4;

		#region  Constructors
		
		public SetSeqEnables(Message msg)
			: base(msg.MessageBytes)
		{}
		
		#endregion

		public override int GetViewNameOffset()
		{
			// The view name follows the two-byte sequence state ID at offset 4.
			return 6;
		}
		
		public short Seq_State_ID
		{
			get {return BitConverter.ToInt16(MessageBytes, c_seq_state_IDOffset);}
		}
		
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			
			MemoryMappedFile GBLview;
			result.viewNumber = ViewManager.GetView(ViewName, out GBLview);

            byte[] data = new byte[SeqEnables.Length];
            GBLview.Read(data, 0, data.Length);
		    SeqEnables ent = SeqEnables.Deserialize(data);
			
			string sqlCmd = string.Empty;
            // Enables[0] to [3] map in order to SmartEnable, TBDEnable, SimpleEnable and
            // ManualEnable. The ID used is the record's, not Seq_State_ID from the message.
            sqlCmd = string.Format(UPDATE_SQL, ent.Seq_State_ID, ent.Enables[0], ent.Enables[1], ent.Enables[2], ent.Enables[3]);
            result.newId = ent.Seq_State_ID;
			
			using(SqlCeCommand cmd = new SqlCeCommand(sqlCmd, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();	
			}
			
			return result;
		}
	}
}
