using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Writes one Weld_Number and FileEnable pair to the shared view for each WeldList row in the
	/// requested bank.
	/// </summary>
	public class GetWeldListNumberTag : Command
	{
		/// <summary>
		/// The bank id is a 32-bit value at bytes 4 to 7, so the view name starts at offset 8.
		/// </summary>
		private const int BANK_NUMBER_ID_OFFSET = 4;

        private const string SQL = "SELECT     Weld_Number, FileEnable " +
									"FROM       WeldList " + 
									"WHERE     ([Bank Number ID] = {0}) ";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public GetWeldListNumberTag (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 8;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Read the B_Bank_Number_ID id from the sqlBridgeMessage.
		/// </summary>
		//------------------------------------------------------------------------------------
		private Int32 BankNumberID
		{
			get
			{
				return BitConverter.ToInt32(this.MessageBytes, BANK_NUMBER_ID_OFFSET);
			}
		}
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Processes the command
		/// </summary>
		//------------------------------------------------------------------------------------
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, BankNumberID), DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile theView;

				// The view is opened even when no rows match, so the caller gets a view number
				// with recordsAffected at 0.
				result.viewNumber = ViewManager.GetView(ViewName, out theView);

				while (resultSet.Read())
				{
                    WeldListNumberTag data = new WeldListNumberTag();
                    object temp;

                    temp = resultSet["Weld_Number"];
                    // A null column is written as 0, so a null cannot be told apart from a stored
                    // zero.
                    data.WeldNumber = temp  is DBNull ? (short)0 : Convert.ToInt16(temp);
                    temp = resultSet["FileEnable"];
                    data.WeldFileEnableStatus = temp is DBNull ? (short)0 : Convert.ToInt16(temp);
					byte[] serialized = data.Serialize();
					// Records are written back to back; the caller works out the record count from
					// recordsAffected.
					theView.Write(serialized, 0, serialized.Length);
					theView.Flush();
					result.recordsAffected++;
				}
			
				resultSet.Close();

				return result;
			}
		}
		
	}
}
