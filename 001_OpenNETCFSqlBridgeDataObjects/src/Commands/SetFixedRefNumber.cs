/*
 * Sets the fixed reference number of one ProcessProgram row. Process reads a FixedRefNumberWrite
 * entity of FixedRefNumberWrite.Length bytes from the view named in the message. It then formats
 * the entity's Combo_id and reference number into an UPDATE. The id is returned as newId, and the
 * affected-row count as recordsAffected.
 */
using System;

using System.Data.Common;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class SetFixedRefNumber : Command
	{
		/// <summary>
		/// {0} is the program id and {1} is the new reference number, both as bare numbers.
		/// </summary>
		private const string UPDATE_SQL = @"UPDATE    ProcessProgram
SET       [Fixed Ref Number] = {1}
WHERE     ([Process Program ID] = {0})";

		/// <summary>
		/// The Int16 property reads bytes 4 and 5 of MessageBytes.
		/// </summary>
		private const int c_combo_IDOffset = 4;

		public SetFixedRefNumber(Message msg)
			: base(msg.MessageBytes)
		{ }

		#region properties

		public short Combo_ID
		{
			get
			{
				return BitConverter.ToInt16(MessageBytes, c_combo_IDOffset);
			}
		}
		#endregion
		#region Overrides

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			// get the view

			OpenNETCF.IO.MemoryMappedFile view;
			// The entity size comes from FixedRefNumberWrite.Length, so that class fixes how many
			// bytes are read.
			result.viewNumber = ViewManager.GetView(ViewName, out view);

			// get the serialized entity size
			byte[] data = new byte[FixedRefNumberWrite.Length];

			// read it from the view
			view.Read(data, 0, data.Length);

			// create the entity
			FixedRefNumberWrite entity = FixedRefNumberWrite.Deserialize(data);


			string sql = string.Empty;

			// Combo_id from the entity fills the [Process Program ID] condition.
			sql = String.Format(UPDATE_SQL,
				entity.Combo_id,
				entity.Fixed_Reference_Number);


			result.newId = entity.Combo_id;

			using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();
			}


			return result;
		}

		public override int GetViewNameOffset()
		{
			// Byte 6 comes right after the two-byte field at offset 4.
			return 6;
		}
		#endregion
	}
}
