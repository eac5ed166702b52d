using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Writes the Value text of the InsightCoreSettings row whose Index matches the 32-bit index in
	/// the message.
	/// </summary>
	internal class GetInsightCoreInfo : Command
	{
		/// <summary>
		/// The index takes bytes 4 to 7, so the view name starts at offset 8.
		/// </summary>
		private const int INDEX_ID_OFFSET = 4;

        private const string SQL = "SELECT        Value " +
									"FROM          InsightCoreSettings " +
									"WHERE         ([Index] = {0})";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public GetInsightCoreInfo (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 8;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Read the settings index from the sqlBridgeMessage.
		/// </summary>
		//------------------------------------------------------------------------------------
		private Int32 Index
		{
			get
			{
				return BitConverter.ToInt32(this.MessageBytes, INDEX_ID_OFFSET);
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
			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, Index), DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile theView;

				// The view is opened before any rows are read, so even an empty result returns a
				// view number.
				result.viewNumber = ViewManager.GetView(ViewName, out theView);

				// Index is used as a lookup key, but every matching row is still written in turn.
				while (resultSet.Read())
				{
                    InsightCoreInfo data = new InsightCoreInfo();
                    object temp;

                    temp = resultSet["Value"];
                    // A null Value is serialized as an empty string, so a null cannot be told
                    // apart from a stored empty value.
                    data.valueBlob = temp == DBNull.Value ? string.Empty : Convert.ToString(temp);
                    // The full serialized length is written, so the record size depends on
                    // InsightCoreInfo.Serialize.
                    byte[] serialized = data.Serialize();
					theView.Write(serialized, 0, serialized.Length);
					// Flush is called after each record so the data reaches the view as it is
					// written.
					theView.Flush();
					result.recordsAffected++;
				}

				resultSet.Close();
			}
                        
			return result;
		}
		
	}
}
