/*
 * Reads an AllEnables record from the message's memory-mapped view and sets FileEnable on every
 * WeldList row in that bank except the active weld file. It returns the bank ID and the number of
 * rows updated.
 */
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using System;
using System.Diagnostics;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetAllEnables : Command
	{
		const int BANK_NUMBER_ID_OFFSET = 4;
        /// <summary>
        /// Placeholders: {0} is the bank, {1} the weld number to leave untouched, {2} the new
        /// FileEnable value.
        /// </summary>
        const string UPDATE_SQL = "UPDATE    WeldList " +
                                    "SET       FileEnable = {2} " +
                                    "WHERE     ([Bank Number ID] = {0})" +
                                    "AND       (Weld_Number <> {1})";
        public SetAllEnables(Message msg)
            : base(msg.MessageBytes)
        {            
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        Int16 BankNumberID
        {
            get
            {
                return BitConverter.ToInt16(this.MessageBytes, BANK_NUMBER_ID_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            var result = new ProcessResult();

            MemoryMappedFile view;

            result.viewNumber = ViewManager.GetView(this.ViewName, out view);
            // Six bytes are read from the start of the view, the size passed to
            // AllEnables.Deserialize here.
            byte[] allEnablesData = new byte[6];
            view.Read(allEnablesData, 0, allEnablesData.Length);
            AllEnables allEnables = AllEnables.Deserialize(allEnablesData);
            
            string sql = string.Empty;

            // Example: bank 3, active file 7 and enables 1 set FileEnable to 1 on bank 3 rows
            // whose Weld_Number is not 7.
            sql = string.Format(UPDATE_SQL, allEnables.BankNumberID, allEnables.ActiveWeldFile, allEnables.Enables);
            
            result.newId = allEnables.BankNumberID;

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
