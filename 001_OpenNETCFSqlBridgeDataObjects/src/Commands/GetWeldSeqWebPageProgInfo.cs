/*
 * Looks up the settings for one weld number and streams them into a shared memory view. The
 * message holds a four-byte weld number at offset 4, which becomes the query parameter. The query
 * joins WeldList to WeldConfig and BankCombos. Each resulting row is turned into an entity,
 * serialized and appended to the view named in the message. The caller gets back the view number
 * and the count of rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldSeqWebPageProgInfo : Command
    {
        private const int WELD_NUMBER_OFFSET = 4;

        public GetWeldSeqWebPageProgInfo(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        /// <summary>
        /// Read in host byte order from the raw message bytes, so a message shorter than 8 bytes
        /// makes BitConverter throw.
        /// </summary>
        private int Weld_Number
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET);
            }
        }


        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection);
            try
            {
                command.Parameters.AddWithValue("@weldNumber", Weld_Number);
                using (var queryResults = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // The view is opened only after the query has run, so a failing query opens no
                    // view. With zero rows the view is still returned, empty, and recordsAffected
                    // stays 0.
                    result.viewNumber = ViewManager.GetView(ViewName, out var memFile);
                    while (queryResults.Read())
                    {
                        var item = new WeldSeqWebPageProgInfo();
                        var dbValue = queryResults["SeqSel"];
                        // A null column becomes 0. A value outside the short range makes Convert
                        // throw an OverflowException, which ends the loop after the earlier rows
                        // have already been written and flushed.
                        item.SequencerSelection = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);
                        dbValue = queryResults["VoltageOrTrim"];
                        item.VoltageOrTrim = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);
                        dbValue = queryResults["InductOrSharparc"];
                        item.InductOrSharparc = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);
                        dbValue = queryResults["WfsOrCurrent"];
                        item.WfsOrCurrent = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);

                        var itemBytes = item.Serialize();
                        memFile.Write(itemBytes, 0, itemBytes.Length);
                        memFile.Flush();
                        result.recordsAffected++;
                    }
                    queryResults.Close();
                    return result;
                }
            }
            finally
            {
                command?.Dispose();
            }
        }

        private const string SQL = "SELECT     WeldConfig.SeqSel, BankCombos.VoltageOrTrim, BankCombos.InductOrSharparc, " +
            "BankCombos.WfsOrCurrent " +
            "FROM       WeldList INNER JOIN " +
            "WeldConfig ON         WeldList.WeldConfigID = WeldConfig.WeldConfigID INNER JOIN " +
            "BankCombos ON         WeldList.WeldComboNum = BankCombos.ComboNumber " +
            "WHERE      (WeldList.Weld_Number = @weldNumber)";
    }
}
