using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Sets FileEnable for every WeldList row of the bank given in the shared-memory record; the
	/// "on" twin of SetWeldFileEnableOff.
	/// </summary>
	public class SetWeldFileEnable : Command
	{
		private const string UPDATE_SQL = "UPDATE    WeldList " +
		                                  "SET       FileEnable = 1 " +
		                                  "WHERE     ([Bank Number ID] = @bankNumberID)";

		public SetWeldFileEnable(Message msg) : base(msg.MessageBytes)
		{
		}

		/// <summary>
		/// The bank config ID sits at bytes 4 and 5 of the message, so the view name starts at 6;
		/// the update takes the bank from the view record.
		/// </summary>
		public override int GetViewNameOffset()
		{
			return 6;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			MemoryMappedFile p;

			result.viewNumber = ViewManager.GetView(this.ViewName, out p);

			byte[] data = new byte[WeldFileEnableOn.Length];
			p.Read(data, 0, data.Length);

			WeldFileEnableOn on = WeldFileEnableOn.Deserialize(data);

			result.newId = on.BankConfigID;
			using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
			{
				cmd.Parameters.AddWithValue("@bankNumberID", (int)on.BankConfigID);
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			return result;
		}
	}
}
