/*
 * Applies an encoder-lock setting passed through a shared memory view. Process reads a 4-byte
 * EncoderLock record from the view and writes its status into BankConfig.EncoderLock for the bank
 * config ID the record carries. It then reports that ID and the number of updated rows.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetEncoderLock : Command 
	{
        private const string UPDATE_SQL = @"UPDATE    BankConfig SET       EncoderLock = {1} WHERE     (BankConfigID = {0})"; 
		private const int c_bankConfigOffset = 4;

		#region  Constructors
		
		public SetEncoderLock(Message msg)
			: base(msg.MessageBytes)
		{}
		
		#endregion

		public override int GetViewNameOffset()
		{
			// The view name starts right after the two-byte bank config ID at offset 4.
			return 6;
		}
		
		private short BankConfigID
		{
			get {return BitConverter.ToInt16(MessageBytes, c_bankConfigOffset);}
		}
		
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			
			MemoryMappedFile GBLview;
			result.viewNumber = ViewManager.GetView(ViewName, out GBLview);

            byte[] data = new byte[4];
		    GBLview.Read(data, 0, data.Length);
		    EncoderLock ent = EncoderLock.Deserialize(data);
			
			string sqlCmd = string.Empty;
            // Both the ID and the status come from the view record, not from the message bytes.
            sqlCmd = string.Format(UPDATE_SQL, ent.BankConfIDent, ent.EncoderLockStatus);
			result.newId = ent.BankConfIDent;			
			
			using(SqlCeCommand cmd = new SqlCeCommand(sqlCmd, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();		
			}
			
			return result;
		}
	}
}
