using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Stores the login protection settings read from the shared view into the
	/// WebPageAuthentication table.
	/// </summary>
	public class SetWebpageAuthentication : Command
	{
		/// <summary>
		/// The statement has no WHERE clause, so every row of WebPageAuthentication gets the same
		/// three values.
		/// </summary>
		private const string UPDATE_SQL = "UPDATE       WebPageAuthentication " +
											"SET          AuthenticationEnable = {0}, AutoLogOutEnable = {1}, PinNumber = {2} ";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public SetWebpageAuthentication(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// The view name starts at byte 4 of the message, straight after the header, because
			// this command carries no parameters of its own.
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

            MemoryMappedFile aView;
            
            result.viewNumber = ViewManager.GetView(ViewName, out aView);
            // Ten bytes is the size WebpageAuthentication.Deserialize reads; changing the entity's
            // layout means changing this length too.
            byte[] bytes = new byte[10];

            aView.Read(bytes, 0, bytes.Length);

			WebpageAuthentication webpageAuthentication = WebpageAuthentication.Deserialize(bytes);
            string sql = string.Empty;

            // The values are formatted straight into the SQL text, so their ToString form must be
            // valid SQL literals.
            sql = String.Format(UPDATE_SQL,
                                webpageAuthentication.authenticationenable, 
                                webpageAuthentication.autologoutenable,
                                webpageAuthentication.pinnumber);
			using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
		
	}
}
