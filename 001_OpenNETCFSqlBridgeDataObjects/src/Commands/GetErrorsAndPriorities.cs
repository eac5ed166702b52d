/*
 * Reads every row of Error_List in ErrorID order and appends each one, serialized as an
 * ErrorsAndPriorities record, to the memory-mapped view named by the incoming message. Process
 * runs the query on the shared DataStore connection first and only then asks ViewManager for the
 * view, so a query that throws never requests a view. The returned ProcessResult carries the view
 * number and the count of records written, one per row read.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class GetErrorsAndPriorities : Command
	{
		public GetErrorsAndPriorities(Message msg) : base(msg.MessageBytes) {}
		const string SQL = @"SELECT     ErrorID, ErrorPriority, HandleFlag
FROM       Error_List
ORDER BY   ErrorID";


		/// <summary>
		/// The view-name offset for this command is 4.
		/// </summary>
		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(string.Format(GetErrorsAndPriorities.SQL), DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    DataObjects.Entities.ErrorsAndPriorities entity = new OpenNETCF.SqlBridge.DataObjects.Entities.ErrorsAndPriorities();

                    o = rs["ErrorID"];
					entity.ErrorID = o is DBNull ? (ushort)0 : Convert.ToUInt16(o);       

                    o = rs["ErrorPriority"];
					// A null column becomes 0. Convert.ToUInt16 throws OverflowException for
					// values outside 0 to 65535, so an ErrorPriority of -1 stops the loop with the
					// earlier rows already written.
					entity.ErrorPriority = o is DBNull ? (ushort)0 : Convert.ToUInt16(o);       

                    o = rs["HandleFlag"];
					entity.HandleFlag = o is DBNull ? (ushort)0 : Convert.ToUInt16(o);       

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    // Each record is flushed as soon as it is written, so a reader of the view can
                    // see rows before the loop finishes.
                    viewFile.Flush();

                    result.recordsAffected++;
                }

                rs.Close();
            }

			return result;
		}
	}
}
