/*
 * Copies every row of the RobotMfg table, with its ID, selected flag and name, into a shared
 * memory view as serialized RobotMfgAll records. It returns the view number and the row count.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{

	public class GetRobotMfgAll : Command
	{
		#region Query
		/// <summary>
		/// With no WHERE or ORDER BY clause, all rows come back in whatever order the engine yields
		/// them.
		/// </summary>
		const string SQL = @"SELECT
        MfgID, Selected, MfgName
FROM          RobotMfg";

		#endregion
		public GetRobotMfgAll(Message msg) : base(msg.MessageBytes) { }
		public override int GetViewNameOffset()
		{
			// The request carries no parameters, so the view name starts at byte 4.
			return 4;
		}
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // string.Format is given no arguments, and since the query has no placeholders the
            // text passes through unchanged; adding a literal brace to the query would make Format
            // throw FormatException.
            using (SqlCeCommand selCommand = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
			{
				using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
				{

					MemoryMappedFile rowView;
					result.viewNumber = ViewManager.GetView(ViewName, out rowView);

					while (resultSet.Read())
					{
                        object val;
                        RobotMfgAll entity = new RobotMfgAll();
                        val = resultSet["MfgID"];
                        entity.mfgid = val is System.DBNull ? (short)0 : System.Convert.ToInt16(val);
                        val = resultSet["Selected"];
                        // A NULL Selected is sent as 0, and a NULL name as an empty string.
                        entity.selected = val is System.DBNull ? (short)0 : System.Convert.ToInt16(val);
                        val = resultSet["MfgName"];
                        entity.mfgname = val is System.DBNull ? string.Empty : val.ToString();

						byte[] bytes = entity.Serialize();
						rowView.Write(bytes, 0, bytes.Length);
						rowView.Flush();

						result.recordsAffected++;
					}

					resultSet.Close();
                    
                }
            }


			return result;

		}

	}
}
