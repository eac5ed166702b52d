/*
 * Runs a query for every InsightCoreSettings row whose [Index] matches the first two message
 * bytes, and streams the rows into a shared memory-mapped view. Process formats the index into the
 * SQL and opens the view named by the message bytes after that index. It then serializes each row
 * into a fixed 206-byte record and writes the records back to back. The result carries the view
 * number and the number of records written.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetInsightCoreSettings : Command
    {
        private const string SQL = "SELECT [Key], Value "
                                          + "FROM   InsightCoreSettings "
                          + "WHERE  [Index] = {0}";

        public GetInsightCoreSettings(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // The view name follows the two-byte ushort index at the start of the message.
            return sizeof(ushort);
        }

        private ushort Index
        {
            get
            {
                return BitConverter.ToUInt16(MessageBytes, 0);
            }
        }
        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            // Index is a ushort, so the formatted SQL holds a plain number; for example, 7 gives
            // WHERE [Index] = 7.
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, Index), DataStore.Connection))
            {
                using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {

                    MemoryMappedFile mmFile;
                    result.viewNumber = ViewManager.GetView(ViewName, out mmFile);

                    while (resultSet.Read())
                    {
                        InsightCoreSettings insightCoreInfo = new InsightCoreSettings();

                        insightCoreInfo.Index = Index;
                        object key = resultSet["Key"];
                        // NULL columns become empty strings, so Serialize receives non-null text
                        // for both Key and Value.
                        insightCoreInfo.Key = key is DBNull ? string.Empty : key.ToString();

                        object value = resultSet["Value"];
                        insightCoreInfo.Value = value is DBNull ? string.Empty : value.ToString();

                        byte[] data = insightCoreInfo.Serialize();
                        mmFile.Write(data, 0, data.Length);
                        mmFile.Flush();

                        result.recordsAffected++;


                    }

                    resultSet.Close();

                    return result;
                }
            }
        }
    }
}
