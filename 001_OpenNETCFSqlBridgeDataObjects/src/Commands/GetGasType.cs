/*
 * Lists every gas type, ordered by its ID, into a memory-mapped view. Each row becomes a GasType
 * record holding a name and a byte ID, which is serialized, written and flushed in turn. The view
 * is requested only after the query has run, and the result reports the view number and the number
 * of records.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetGasType : Command
    {
        /// <summary>
        /// Ordering by [Gas ID] makes the order of records in the view follow the ID sequence.
        /// </summary>
        private const string SQL =
            @"SELECT   [Gas Tag], [Gas ID] " +
            @"FROM     GasType " +
            @"ORDER BY [Gas ID]";

        public GetGasType(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Returns 4; no request fields are read from the message.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mmFile;
            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Get the view number to use (also creates the view if it does not already exist).
                    result.viewNumber = ViewManager.GetView(this.ViewName, out mmFile);

                    // iterate over each row the query returned
                    while (resultSet.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.GasType dataObj = new OpenNETCF.SqlBridge.DataObjects.Entities.GasType();

                        object value = resultSet["Gas Tag"];
                        // A NULL tag gives an empty name.
                        dataObj.Name = (value is DBNull ? string.Empty : value.ToString());
                        value = resultSet["Gas ID"];
                        // The ID must fit in 0–255. Convert.ToByte throws OverflowException
                        // otherwise, which stops the command after earlier records have been
                        // written.
                        dataObj.GasTypeID = (value is DBNull ? (byte)0 : Convert.ToByte(value));

                        byte[] buffer = dataObj.Serialize();
                        mmFile.Write(buffer, 0, buffer.Length);
                        mmFile.Flush();
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }
    }
}
