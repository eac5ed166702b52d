using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Looks up the four UI error texts for one error ID and language, and writes each match as a
	/// 660-byte record.
	/// </summary>
	internal class GetErrorLanguage : Command
	{
		/// <summary>
		/// The ID and the language are each 16 bits, at bytes 4 to 5 and 6 to 7, which puts the
		/// view name at offset 8.
		/// </summary>
		private const int ID_OFFSET = 4;
		private const int LANGUAGE_OFFSET = 6;

        private const string SQL = "SELECT UIBoldMessage, UIErrorMessage, UISolutionMessage, UILEDMessage " +
									"FROM   ErrorLanguageLookup " +
									"WHERE  ID = {0} AND    Language  = {1}";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public GetErrorLanguage (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 8;
		}
			
		//------------------------------------------------------------------------------------
		/// <summary>
		/// ID to search for
		/// </summary>
		//------------------------------------------------------------------------------------
		private UInt16 ID
		{
			get
			{
				return BitConverter.ToUInt16(this.MessageBytes, ID_OFFSET);
			}
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Language to search for
		/// </summary>
		//------------------------------------------------------------------------------------
		private UInt16 Language
		{
			get
			{
				return BitConverter.ToUInt16(this.MessageBytes, LANGUAGE_OFFSET);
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
			// Both values are unsigned 16-bit numbers, so they format as plain digits in the range
			// 0 to 65535.
			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, ID, Language), DataStore.Connection))
			using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
			{
				MemoryMappedFile theView;

				result.viewNumber = ViewManager.GetView(ViewName, out theView);

				while (resultSet.Read())
				{
                    ErrorLanguage data = new ErrorLanguage();
                    object temp;

                    temp = resultSet["UIBoldMessage"];
                    // Null texts become empty strings before serializing, so every record still
                    // has the same fixed layout.
                    data.UIBoldMessage = temp == DBNull.Value ? string.Empty : Convert.ToString(temp);
                    temp = resultSet["UIErrorMessage"];
                    data.UIErrorMessage = temp == DBNull.Value ? string.Empty : Convert.ToString(temp);
                    temp = resultSet["UISolutionMessage"];
                    data.UISolutionMessage = temp == DBNull.Value ? string.Empty : Convert.ToString(temp);
                    temp = resultSet["UILEDMessage"];
                    data.UILEDMessage = temp == DBNull.Value ? string.Empty : Convert.ToString(temp);
                    byte[] serialized = data.Serialize();
					// Every record is written at a fixed 660 bytes. Serialize must return at least
					// that many bytes, and the reader must step through the view 660 bytes at a
					// time.
					theView.Write(serialized, 0, 660);
					// No Flush follows the write, unlike the weld list and core settings reads.
					result.recordsAffected++;
				}

				resultSet.Close();
			}

			return result;
		}

	}
}
