/*
 * Copies every WireAlloy row into a memory-mapped view as ProcessSetupWebPageAlloys records. Each
 * record holds three Int16 IDs or indexes and a text tag. Process runs the query, asks ViewManager
 * for the view, then serializes, writes and flushes one record per row. The result reports the
 * view number and the number of records written.
 */
using System;
using System.Collections.Generic;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetProcessSetupWebPageAlloys : Command
    {
        /// <summary>
        /// No filter or ordering is applied, so every alloy row comes back in engine order.
        /// </summary>
        private const string SQL = @"SELECT     WireAlloyID, WireTypeID, WireAlloyIndex, WireAlloyTAG " +
                                   @" FROM       WireAlloy";


        public GetProcessSetupWebPageAlloys(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Returns 4; this command reads no parameters from the message.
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
                    result.viewNumber = ViewManager.GetView(ViewName, out mmFile);

                    // iterate over each row the query returned
                    while (resultSet.Read())
                    {
                        ProcessSetupWebPageAlloys dataObj = new ProcessSetupWebPageAlloys();

                        object value = resultSet["WireAlloyID"];
                        // Each of the three Int16 columns becomes 0 when NULL. A value outside
                        // -32768 to 32767 makes Convert.ToInt16 throw OverflowException and ends
                        // processing mid-loop.
                        dataObj.WireAlloyID = (value is DBNull ? (Int16)0 : Convert.ToInt16(value));
                        value = resultSet["WireTypeID"];
                        dataObj.WireTypeID = (value is DBNull ? (Int16)0 : Convert.ToInt16(value));
                        value = resultSet["WireAlloyIndex"];
                        dataObj.WireAlloyIndex = (value is DBNull ? (Int16)0 : Convert.ToInt16(value));
                        value = resultSet["WireAlloyTAG"];
                        // The WireAlloyTAG column maps to AlloyTag; NULL gives an empty string.
                        dataObj.AlloyTag = (value is DBNull ? string.Empty : value.ToString());

                        byte[] buffer = dataObj.Serialize();
                        mmFile.Write(buffer, 0, buffer.Length);
                        mmFile.Flush();
                        // Counts records written, not rows changed in the database.
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }

    }
}
