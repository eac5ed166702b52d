/*
 * Lists every row of SoftwareVersions, with name and revision letter, into the memory-mapped view
 * named by the message as SoftwareList records. Each row is serialized and written as exactly 92
 * bytes, so record n begins 92 × n bytes after the first. The view is requested only after the
 * query has executed. The result holds the view number and the number of rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class GetSoftwareList : Command
	{
		public GetSoftwareList(Message msg) : base(msg.MessageBytes) {}
		const string SQL = @"SELECT [Name], [Revision Letter] FROM   SoftwareVersions ";     

		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(GetSoftwareList.SQL, DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    DataObjects.Entities.SoftwareList entity = new OpenNETCF.SqlBridge.DataObjects.Entities.SoftwareList();

                    o = rs["Name"];
					// Null name and revision columns become empty strings before serialization.
					entity.SoftwarePackageName  = o is DBNull ? "" : o.ToString();       

                    o = rs["Revision Letter"];
					entity.SoftwareRevisionLetter = o is DBNull ? "" : o.ToString();       

                    byte[] data = entity.Serialize();
                    // A fixed 92-byte write per record keeps every entry on the same stride in the
                    // view.
                    viewFile.Write(data, 0, 92);
                    result.recordsAffected++;
                }

                rs.Close();
            }

			return result;
		}
	}
}
