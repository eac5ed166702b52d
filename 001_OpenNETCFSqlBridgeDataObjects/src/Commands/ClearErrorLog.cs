/*
 * Deletes every row of the ErrorLog table over the shared DataStore connection and reports how
 * many rows went. Unlike the query commands, it opens no view and writes no shared memory.
 */
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// ClearErrorLog deletes all records from the local Error Log table
	/// </summary>
	class ClearErrorLog : Command
	{
		private const string SQL = "DELETE FROM ErrorLog";

		public ClearErrorLog(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			return 0;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            using (System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(SQL, DataStore.Connection))
            {
                // ExecuteNonQuery returns the number of deleted rows, so an already empty log
                // reports 0.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

			return result;
		}		
	}
}
