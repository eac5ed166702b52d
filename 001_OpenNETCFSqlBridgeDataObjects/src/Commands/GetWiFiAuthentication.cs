/*
 * Copies every row of the WiFiAuthentication table into a shared memory view, one serialized
 * entity per row. It reports the view number and the row count. No query parameter is taken from
 * the message, whose view name begins at offset 4.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWiFiAuthentication : Command
    {
        public GetWiFiAuthentication(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // The SQL text contains no braces, so string.Format returns it unchanged.
            SqlCeCommand command = new SqlCeCommand(string.Format(SQL), DataStore.Connection);
            try
            {
                using (var queryResults = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    result.viewNumber = ViewManager.GetView(ViewName, out var memFile);
                    while (queryResults.Read())
                    {
                        var item = new WiFiAuthentication();
                        var dbValue = queryResults["Index"];
                        // Null numeric columns map to 0 and a null Type maps to an empty string.
                        // Each record is flushed as soon as it is written, so rows written before
                        // a failure stay in the view.
                        item.authenticationid = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);
                        dbValue = queryResults["Selected"];
                        item.selected = dbValue is DBNull ? (short)0 : Convert.ToInt16(dbValue);
                        dbValue = queryResults["Type"];
                        item.authenticationtype = dbValue is DBNull ? string.Empty : dbValue.ToString();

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

        /// <summary>
        /// Index is bracketed so SQL Server Compact reads it as a column name rather than as a
        /// keyword.
        /// </summary>
        private const string SQL = "SELECT        [Index], Selected, Type " +
            "FROM          WiFiAuthentication";
    }
}
