/*
 * Applies a postflow setting. It reads Postflow.Length bytes from the memory-mapped view,
 * deserializes them, and updates the matching SequenceStateList row with the timeout and four
 * enable flags. The number of rows the UPDATE changes is returned as recordsAffected, which is 0
 * when no row has that ID.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;

using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;


namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class SetPostflow : Command
	{
      private const int c_seq_state_IDOffset = 4;

      private const string UPDATE_SQL = "UPDATE SequenceStateList "
         + "SET    Timeout = {1}, "
         + "SmartEnable = {2}, "
         + "TBDEnable = {3}, "
         + "SimpleEnable = {4}, "
         + "ManualEnable = {5} "
         + "WHERE  SequenceStateID = {0}";

		public SetPostflow( Message msg)
         : base(msg.MessageBytes)
		{
		}

      public  override int GetViewNameOffset()
      {
         // 6 is the first byte after the 16-bit ID stored at bytes 4-5.
         return 6;
      }

      public short Seq_State_ID
      {
         get
         {
            return System.BitConverter.ToInt16( MessageBytes, c_seq_state_IDOffset);
         }
      }

      public override ProcessResult Process()
      {
         ProcessResult result = new ProcessResult();

         MemoryMappedFile mmFile;
         result.viewNumber = ViewManager.GetView( this.ViewName, out mmFile);

         byte[] bytes = new byte[Postflow.Length];
         mmFile.Read( bytes, 0, bytes.Length);
         Postflow postflow = Postflow.Deserialize( bytes);

         string sql = string.Empty;
         // Values are placed by position: {0} is the ID used in the WHERE clause, {1} is the
         // timeout, and {2}-{5} are Enables[0]-[3] in the order Smart, TBD, Simple, Manual.
         sql = string.Format( UPDATE_SQL, postflow.Seq_State_ID, postflow.Timeout, postflow.Enables[0], postflow.Enables[1], postflow.Enables[2], postflow.Enables[3]);

         // The returned ID comes from the deserialized record, not from the request bytes.
         result.newId = postflow.Seq_State_ID;
         using( var cmd = new System.Data.SqlServerCe.SqlCeCommand( sql, DataStore.Connection))
         {
            result.recordsAffected = cmd.ExecuteNonQuery();
         }
         return result;
      }
	}
}
