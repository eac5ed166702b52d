/*
 * Updates RunInWFS for one bank combo. The bank and combo numbers come from the message bytes, and
 * the new value comes from a 6-byte RuninWFS record read out of the shared view. Process returns
 * the number of rows the UPDATE changed.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetRuninWFS : Command 
	{
		private const string UPDATE_SQL = @"UPDATE    BankCombos SET       RunInWFS = {2} WHERE     (BankCombos.BankNumber = {0}) AND       (BankCombos.ComboNumber = {1})"; 

		private const int BANK_NUMBER_OFFSET = 4;
		private const int COMBO_NUMBER_OFFSET = 6;

		#region  Constructors
		
		public SetRuninWFS(Message msg)
			: base(msg.MessageBytes)
		{}

		#endregion

		public override int GetViewNameOffset()
		{
			// The view name follows the bank number at offset 4 and the combo number at offset 6,
			// each two bytes long.
			return 8;
		}

		private ushort BankNumber
		{
			get {return BitConverter.ToUInt16(MessageBytes, BANK_NUMBER_OFFSET);}
		}

		private ushort ComboNumber
		{
			get {return BitConverter.ToUInt16(MessageBytes, COMBO_NUMBER_OFFSET);}
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
					
			MemoryMappedFile GBLview;
			result.viewNumber = ViewManager.GetView(ViewName, out GBLview);

            byte[] data = new byte[6];
	        GBLview.Read(data, 0, data.Length);
	        RuninWFS ent = RuninWFS.Deserialize(data);

			string sqlCmd = string.Empty;
            // Placeholders 0, 1 and 2 take the bank, the combo and the value. No newId is set, and
            // zero rows affected means no combo matched.
            sqlCmd = string.Format(UPDATE_SQL, BankNumber, ComboNumber, ent.Runin_WFS);
			
			using(SqlCeCommand cmd = new SqlCeCommand(sqlCmd, DataStore.Connection))
			{
				result.recordsAffected = cmd.ExecuteNonQuery();		
			}
			
			return result;
		}

	}
}
