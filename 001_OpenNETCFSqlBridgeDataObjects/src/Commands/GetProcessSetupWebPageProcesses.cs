/*
 * Copies the ID and tag of every ProcessName row into the memory-mapped view named by the message,
 * one ProcessSetupWebPageProcesses record per row. The query has no ORDER BY, so records appear in
 * whatever order the engine returns them. The result reports the view number and how many records
 * were written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class GetProcessSetupWebPageProcesses : Command
	{
		public GetProcessSetupWebPageProcesses(Message msg) : base(msg.MessageBytes) {}
		const string SQL = @"SELECT     [Name ID], [Process TAG]
FROM       ProcessName";


		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(GetProcessSetupWebPageProcesses.SQL, DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    DataObjects.Entities.ProcessSetupWebPageProcesses entity = new OpenNETCF.SqlBridge.DataObjects.Entities.ProcessSetupWebPageProcesses();

                    // The bracketed SQL names are looked up here without brackets, with the space
                    // kept.
                    o = rs["Name ID"];
					// Convert.ToInt16 accepts -32768 to 32767; an ID such as 40000 throws
					// OverflowException.
					entity.ProcessID = o is DBNull ? (short)0 : Convert.ToInt16(o);       

                    o = rs["Process TAG"];
					// A null tag becomes an empty string before Serialize.
					entity.ProcessName  = o is DBNull ? "" : o.ToString();       
					                                  
                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    viewFile.Flush();
                    result.recordsAffected++;
                }

                rs.Close();
            }

			return result;
		}
	}
}
