/*
 * Copies every row of WiFiEncryption (index, selected flag and type name) into the memory-mapped
 * view named by the message, one WiFiEncryption record per row, in the order the engine returns
 * them. The query executes before ViewManager supplies the view. The result carries the view
 * number and the count of records written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetWiFiEncryption : Command
	{
		public GetWiFiEncryption(Message msg) : base(msg.MessageBytes) {}
		const string SQL = @"SELECT        [Index], Selected, Type
FROM          WiFiEncryption";

		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(string.Format(GetWiFiEncryption.SQL), DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    DataObjects.Entities.WiFiEncryption entity = new OpenNETCF.SqlBridge.DataObjects.Entities.WiFiEncryption();

                    o = rs["Index"];
					// The Index column fills encryptionid. A null becomes 0, and out-of-range
					// values make Convert.ToInt16 throw.
					entity.encryptionid = o is DBNull ? (short)0 : Convert.ToInt16(o);       

                    o = rs["Selected"];
					entity.selected = o is DBNull ? (short)0 : Convert.ToInt16(o);       

                    o = rs["Type"];
					// A null type name becomes an empty string.
					entity.encryptiontype = o is DBNull ? "" : o.ToString();       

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
