using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Writes the error enable flag for one bank configuration, taking both the id and the flag
	/// from the shared view.
	/// </summary>
	public class SetErrorEnables : Command
	{
		/// <summary>
		/// The bank config id sits at bytes 4 and 5 of the message, which is why the view name
		/// starts at offset 6.
		/// </summary>
		private const int c_bankConfigOffset = 4;

        private const string UPDATE_SQL = "UPDATE BankConfig " +
                                          "SET    ErrorEnable = {1} " +
                                          "WHERE  BankConfigID = {0}";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public SetErrorEnables (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 6;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Read the bank config id from the sqlBridgeMessage.
		/// </summary>
		//------------------------------------------------------------------------------------
		private short BankConfigID
		{
			get
			{
				return BitConverter.ToInt16(this.MessageBytes, c_bankConfigOffset);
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

            MemoryMappedFile aView;
            
            result.viewNumber = ViewManager.GetView(ViewName, out aView);
            // Four bytes are read, the size ErrorEnables.Deserialize expects for the id and the
            // flag.
            byte[] bytes = new byte[4];

            aView.Read(bytes, 0, bytes.Length);

            ErrorEnables errorEnables = ErrorEnables.Deserialize(bytes);
            string sql = string.Empty;

            // Placeholder {0} is the bank config id and {1} the flag, although ErrorEnable comes
            // first in the SQL text.
            sql = String.Format(UPDATE_SQL, errorEnables.BankConfIDent, errorEnables.ErrorEnable);

			// we'll set this even if the update fails
			result.newId = errorEnables.BankConfIDent;

			using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			{
				// No matching BankConfigID gives a count of 0 and throws no exception, so callers
				// must check recordsAffected.
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;

		}
		
	}
}
