/*
 * Reads an OtherTorchID record from the shared-memory view named in the request. It then moves the
 * WeldCableConfig rows of the requested bank to the record's bank number and torch ID. The old
 * bank number comes from the message bytes, and the new values come from the view.
 */
using System;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetOtherTorchID : Command
	{
		private const int BANK_NUMBER_OFFSET = 4;
		private const int OTHER_TORCH_ID_LENGTH = 18;
		private const string UPDATE_SQL = "UPDATE    WeldCableConfig " +
			"SET       BankNumber = @newBankNumber, TorchID = @torchID " +
			"WHERE     (BankNumber = @bankNumber)";

		public SetOtherTorchID(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// Byte 6 follows the 2-byte bank number stored at offset 4.
			return 6;
		}

		private ushort BankNumber
		{
			get
			{
				return BitConverter.ToUInt16(this.MessageBytes, BANK_NUMBER_OFFSET);
			}
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            OpenNETCF.IO.MemoryMappedFile mappedFile;
			// open view to read from
			result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);
			// read ID and index from shared memory
			byte[] bytes = new byte[OTHER_TORCH_ID_LENGTH];
			// Exactly 18 bytes are read from the start of the view, and OtherTorchID.Deserialize
			// receives that fixed-size buffer.
			mappedFile.Read(bytes, 0, bytes.Length);
			// create this class off the bytes
			OtherTorchID otherTorchID = OtherTorchID.Deserialize(bytes);
			// instantiate SQL string
			string sql = string.Empty;
 			// build sql statement
			sql = UPDATE_SQL;
			// execute the SQL
            using (System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(sql, DataStore.Connection))
            {
                // The ushort is widened to int so that the parameter type matches the other
                // integer parameters.
                cmd.Parameters.AddWithValue("@bankNumber", (int)BankNumber);
                cmd.Parameters.AddWithValue("@newBankNumber", Convert.ToInt32(otherTorchID.BankNumber));
                cmd.Parameters.AddWithValue("@torchID", Convert.ToInt32(otherTorchID.TorchID));
                // Every row matching the old bank number is updated, so recordsAffected can be 0
                // or more than 1.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

			return result;
		}		
	}
}
