/*
 * Inserts or updates a WireType row from six bytes read out of a memory-mapped view. A WireTypeID
 * of 255 in the deserialized record means insert under the next key after the current maximum. Any
 * other ID updates that row's metal tag. The tag is passed as the @MetalTag parameter, and the
 * result carries the view number, the row ID and the number of rows affected.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetWireType : Command
	{
		
		private const int c_wireTypeIDOffset = 4;
		
		/// <summary>
		/// The ID is formatted into the text, but the name goes in through a parameter so its
		/// characters need no quoting.
		/// </summary>
		private const string INSERT_SQL = "INSERT INTO WireType (WireTypeID, [Metal TAG]) VALUES ({0}, @MetalTag)";
		private const string UPDATE_SQL = "UPDATE WireType " +
		                                  "SET    [Metal TAG] = @MetalTag " +
		                                  "WHERE  WireTypeID = {0}";
		private const string LAST_ID = "SELECT MAX(WireTypeID) FROM   WireType";

		public SetWireType(Message msg) : base(msg.MessageBytes)
		{
		}
		
		public override int GetViewNameOffset()
		{
			return 6;
		}
		
		private short WireTypeID
		{
			get { return BitConverter.ToInt16(this.MessageBytes, c_wireTypeIDOffset); }
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			MemoryMappedFile p;

			// Load the Data Table
			result.viewNumber = ViewManager.GetView(this.ViewName, out p);
			
			// The fixed six-byte read is the whole serialized WireType record, which
			// WireType.Deserialize expects.
			byte[] data = new byte[6]; 
			p.Read(data, 0, data.Length);

			WireType log = WireType.Deserialize(data);
			
			string sqlLong = string.Empty;
			
			// 255 is the marker for a new wire type, so no existing row can be updated through
			// that ID.
			if(log.WireTypeID == 255)
			{
				//This is an insert
				using(SqlCeCommand cmd = new SqlCeCommand(LAST_ID, DataStore.Connection))
				{
					// The new ID is the current maximum plus one. On an empty table, MAX returns
					// DBNull, which counts as 0, so the first ID is 1.
					short lastId = ConvertDBNull<short>(cmd.ExecuteScalar(), 0);
					lastId++;
					// With a highest existing ID of 4, the row is inserted as 5, and 5 is reported
					// as newId.
					sqlLong = string.Format(INSERT_SQL, lastId);
					result.newId = lastId;
				}
			}
			else
			{
				// This is an update
				sqlLong = string.Format(UPDATE_SQL, log.WireTypeID);

				result.newId = log.WireTypeID;
			}

			using (SqlCeCommand cmd = new SqlCeCommand(sqlLong, DataStore.Connection))
			{
				// string.Format with "{0}" turns a null Name into an empty string, so the
				// parameter never carries null.
				cmd.Parameters.AddWithValue("@MetalTag", string.Format("{0}", log.Name));
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
	}

}
