using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Writes the software part number from SoftwareVersions to the shared view as a 4-byte integer
	/// for each row.
	/// </summary>
	internal class GetSoftwarePartNumber : Command
	{
        /// <summary>
        /// There is no WHERE clause, so every SoftwareVersions row is written in sequence.
        /// </summary>
        private const string SQL = "SELECT [Part Number] " +
									"FROM   SoftwareVersions ";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public GetSoftwarePartNumber (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 4;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Processes the command
		/// </summary>
		//------------------------------------------------------------------------------------
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile theView;

				result.viewNumber = ViewManager.GetView(ViewName, out theView);

				while (resultSet.Read())
				{
                    SoftwarePartNumber data = new SoftwarePartNumber();
                    object temp;

                    temp = resultSet["Part Number"];
                    // A null part number is written as 0.
                    data.SoftwareQuadavexNumber = temp == DBNull.Value ? 0 : Convert.ToInt32(temp);
                    byte[] serialized = data.Serialize();
                    // Exactly 4 bytes are written, however long the serialized entity is. This
                    // matches the Int32 field.
                    theView.Write(serialized, 0, 4);
					// Unlike the other reads, this view is not flushed after each write.
					result.recordsAffected++;
				}
			
				resultSet.Close();

				return result;
			}
		}
		
	}
}
