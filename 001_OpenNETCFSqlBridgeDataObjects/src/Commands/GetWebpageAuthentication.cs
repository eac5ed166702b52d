/*
 * Reads the WebPageAuthentication settings (authentication enable, auto-logout enable and PIN) and
 * writes each row into the memory-mapped view named by the message as a WebpageAuthentication
 * record. The query runs on the shared DataStore connection before the view is requested. Every
 * row is written and flushed in turn. The result carries the view number and the number of rows
 * copied.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetWebpageAuthentication : Command
	{
		public GetWebpageAuthentication(Message msg) : base(msg.MessageBytes) {}
		const string SQL = @"SELECT        AuthenticationEnable, AutoLogOutEnable, PinNumber
FROM          WebPageAuthentication";

		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(string.Format(GetWebpageAuthentication.SQL), DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    DataObjects.Entities.WebpageAuthentication entity = new OpenNETCF.SqlBridge.DataObjects.Entities.WebpageAuthentication();

                    o = rs["AuthenticationEnable"];
					entity.authenticationenable = o is DBNull ? (short)0 : Convert.ToInt16(o);       

                    o = rs["AutoLogOutEnable"];
					// Both enable flags map null to 0. Convert.ToInt16 throws OverflowException
					// outside -32768 to 32767.
					entity.autologoutenable = o is DBNull ? (short)0 : Convert.ToInt16(o);       

                    o = rs["PinNumber"];
					// The PIN is read as text, so leading zeros in a string column survive; null
					// becomes an empty string.
					entity.pinnumber = o is DBNull ? "" : o.ToString();       

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    // Each record is flushed right after its write.
                    viewFile.Flush();

                    result.recordsAffected++;
                }

                rs.Close();
            }

			return result;
		}
	}
}
