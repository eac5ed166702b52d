/*
 * Reads every row of AutoCalVariables, turns each into an AutoCalVal entity and writes its
 * serialized bytes into a memory-mapped view obtained from ViewManager. The caller gets the rows
 * through that shared view and the row count in the ProcessResult. Rows are written one after
 * another in query order, and each is flushed as soon as it is written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetAutoCalValues : Command 
	{
		private const string SQL = @"SELECT  MinVoltsCalPoint, MaxVoltsCalPoint, MinWFSCalPoint, MaxWFSCalPoint, MaxWFS FROM    AutoCalVariables";

		public GetAutoCalValues(Message msg)
			: base(msg.MessageBytes)
		{}

		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			using(SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
			using(SqlCeResultSet set = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile file;
				// The view is fetched once, before the loop, so every row goes into the same file
				// back-to-back.
				result.viewNumber = ViewManager.GetView(ViewName, out file);

                AutoCalVal ent;
				object val;
				byte[] data;

				while(set.Read())
				{
					ent = new AutoCalVal();

                    val = set["MinVoltsCalPoint"];
					// A NULL column becomes 0. A value outside 0..65535 makes Convert.ToUInt16
					// throw, which ends the read partway.
					ent.MinVoltsCalPoint = val is DBNull ? (ushort)0 : Convert.ToUInt16(val);

                    val = set["MaxVoltsCalPoint"];
					ent.MaxVoltsCalPoint = val is DBNull ? (ushort)0 : Convert.ToUInt16(val);

                    val = set["MinWFSCalPoint"];
					ent.MinWFSCalPoint = val is DBNull ? (ushort)0 : Convert.ToUInt16(val);

                    val = set["MaxWFSCalPoint"];
					ent.MaxWFSCalPoint = val is DBNull ? (ushort)0 : Convert.ToUInt16(val);

                    val = set["MaxWFS"];
					ent.MaxWFS = val is DBNull ? (ushort)0 : Convert.ToUInt16(val);

					data = ent.Serialize();
					file.Write(data, 0, data.Length);
					file.Flush();

					result.recordsAffected++;
				}
				set.Close();

                return result;
			}
		}
	}
}
