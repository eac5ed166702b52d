/*
 * Clears FileEnable on every WeldList row that belongs to one bank. Process reads two bytes from
 * the view for the message and deserializes them into a WeldFileEnableOff record. It formats that
 * record's BankConfigID into UPDATE_SQL and reports the view number, the ID and the count of rows
 * changed.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetWeldFileEnableOff : Command
	{
		private const int c_bankConfigOffset = 4;
		
		/// <summary>
		/// One call can change many rows, one for each weld in the bank. A bank with no welds
		/// changes none and returns 0.
		/// </summary>
		private const string UPDATE_SQL = "UPDATE    WeldList " +
		                                  "SET       FileEnable = 0 " +
		                                  "WHERE     ([Bank Number ID] = {0})";

		public SetWeldFileEnableOff(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			return 6;
		}
		
		/// <summary>
		/// Reads an Int16 from offsets 4 and 5 of the message.
		/// </summary>
		private short BankConfigID
		{
			get { return BitConverter.ToInt16(this.MessageBytes, c_bankConfigOffset); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			MemoryMappedFile p;

			// Load the Data Table
			result.viewNumber = ViewManager.GetView(this.ViewName, out p);
			
			// Two bytes are read because the record holds only the bank ID.
			byte[] data = new byte[2]; 
			p.Read(data, 0, data.Length);

			WeldFileEnableOff log = WeldFileEnableOff.Deserialize(data);
			
			string sqlLong = string.Empty;
			
			sqlLong = string.Format(UPDATE_SQL, log.BankConfigID);

			result.newId = log.BankConfigID;

			using (SqlCeCommand cmd = new SqlCeCommand(sqlLong, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
	}
}
