/*
 * Lists the distinct processes whose Combinations rows have a given Visible value, and writes each
 * one to a memory-mapped view as a serialized SelectedProcesses record. The Visible value is read
 * as an Int32 from offsets 4 to 7 of the message and formatted straight into the query. Each row
 * becomes one entity, and the returned result carries the view number and how many records were
 * written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	#region GetSelectedProcesses

	public class GetSelectedProcesses : Command
	{

		private const int VISIBLE_OFFSET = 4;
		/// <summary>
		/// DISTINCT collapses the many combinations that share one process into a single row per
		/// ProcessNameID and tag pair. The bracketed names are needed because the columns contain
		/// spaces.
		/// </summary>
		private const string SQL = "SELECT DISTINCT Combinations.ProcessNameID, ProcessName.[Process TAG] " +
								   "FROM            Combinations INNER JOIN " +
								   "     ProcessName ON " +
								   "             Combinations.ProcessNameID = ProcessName.[Name ID] " +
								   "WHERE           (Combinations.Visible = {0})";

		public GetSelectedProcesses(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			return 8;
		}

		private int Visible
		{
			get { return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, this.Visible), DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile map;
				object obj;

				//Load the Data Table
				result.viewNumber = ViewManager.GetView(this.ViewName, out map);
				
				// With no matching rows the view is left unwritten and recordsAffected stays 0.
				while (resultSet.Read())
				{
					SelectedProcesses entity = new SelectedProcesses();
					
					obj = resultSet["ProcessNameID"];
					entity.ProcessID = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);

					obj = resultSet["Process TAG"];
					// A null tag becomes an empty string, so the entity always gets a non-null
					// name.
					entity.ProcessLongName = (obj is DBNull) ? string.Empty : obj.ToString();

					byte[] data = entity.Serialize();

					map.Write(data, 0, data.Length);
					map.Flush();

					result.recordsAffected++;
				}

				resultSet.Close();

				return result;
			}
		}		
	}

	#endregion
}
