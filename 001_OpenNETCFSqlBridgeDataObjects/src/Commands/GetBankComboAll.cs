/*
 * Reads every BankCombos row together with its wire weight and writes each row, one after another,
 * as a serialized BankComboAll record into a shared-memory view. Process first opens the view
 * named by ViewName through ViewManager and keeps its number in the result. It then streams the
 * rows and counts each record written in recordsAffected. The LEFT JOINs keep combos that have no
 * matching combination or weight row. Their missing columns come back as DBNull and are stored as
 * 0.
 */
using System;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetBankComboAll : Command
	{
		private const string SQL = 
			"SELECT     BankCombos.BankNumber, BankCombos.ComboNumber, BankCombos.CombinationID, BankCombos.VoltageOrTrim, BankCombos.InductOrSharparc, BankCombos.WfsOrCurrent, BankCombos.AlloySelect, " +
			"           BankCombos.WeldTAG, BankCombos.RunInWFS, WireWeight.Weight, BankCombos.AdaptiveOnOff, BankCombos.BurnbackTime " +
			"FROM       BankCombos " +
			"LEFT JOIN  Combinations ON BankCombos.CombinationID = Combinations.ComboID " +
			"LEFT JOIN  WireWeight ON " +
			" Combinations.WireTypeID = WireWeight.TypeID AND " +
			"Combinations.WireSizeID = WireWeight.SizeID AND " +
			"Combinations.WireAlloyID = WireWeight.AlloyID";

		public GetBankComboAll(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// The message bytes before offset 4 are read by the base class; this command takes no
			// parameters from them.
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			using (System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(string.Format(SQL), DataStore.Connection))
            using (System.Data.SqlServerCe.SqlCeResultSet rs = cmd.ExecuteResultSet(System.Data.SqlServerCe.ResultSetOptions.Insensitive))
            {
                OpenNETCF.IO.MemoryMappedFile mappedFile;
				// open view to write to
				result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);
				// write the bank combos to the view
				while (rs.Read())
				{
					// create work bank combo object
					BankComboAll bc = new BankComboAll();
					// read data into object
					object o;
					o = rs["BankNumber"];
					// Every numeric column follows the same rule: DBNull becomes 0, and a value
					// outside the short range makes Convert.ToInt16 throw OverflowException.
					bc.BankNumber = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["ComboNumber"];
					bc.ComboNumber = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["CombinationID"];
					bc.ComboID = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["VoltageOrTrim"];
					bc.VoltsOrTrim = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["InductOrSharparc"];
					bc.IndOrSA = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["WfsOrCurrent"];
					bc.WfsOrAmps = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["AlloySelect"];
					bc.Alloy = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["Weight"];
					// Weight comes through two LEFT JOINs, so it is 0 whenever the combination or
					// its wire type, size and alloy have no WireWeight match.
					bc.WireWeight = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["RunInWFS"];
					bc.RunInWFS = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["AdaptiveOnOff"];
					bc.AdaptiveOnOff = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					o = rs["WeldTAG"];
					// WeldTAG is the one text column; a null tag becomes an empty Name instead of
					// 0.
					bc.Name = (o is System.DBNull) ? String.Empty : o.ToString();
					o = rs["BurnbackTime"];
					bc.BurnbackTime = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					// serialize data
					byte[] bytes = bc.Serialize();
					// write data to view
					mappedFile.Write(bytes, 0, bytes.Length);
					// flush data
					mappedFile.Flush();
					// update count of lines
					result.recordsAffected++;
				}
                rs.Close();
			}
			return result;
		}
	}
}
