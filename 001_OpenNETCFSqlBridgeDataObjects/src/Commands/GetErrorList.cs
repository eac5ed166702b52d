/*
 * Reads every ErrorList row, its ID and its blob text, and writes each as a fixed-size ErrorList
 * record into the memory-mapped view obtained from ViewManager. No parameters are taken from the
 * message. The result gives the view number and the number of records written.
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
    internal class GetErrorList : Command
    {
        /// <summary>
        /// Every row writes exactly this many bytes from the serialized buffer, whatever the blob
        /// length, so Serialize must return at least 102 bytes.
        /// </summary>
        private const int c_recordLength = 102;

        /// <summary>
        /// There is no WHERE or ORDER BY, so every row is returned, in whatever order the engine
        /// produces them.
        /// </summary>
        private const string SQL = "SELECT [Error ID], [Error Blob] FROM   ErrorList ";

        public GetErrorList(Message msg) 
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
                        ErrorList dataObj = new ErrorList();

                        object value = resultSet["Error ID"];
                        dataObj.ErrorID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = resultSet["Error Blob"];
                        // A NULL blob becomes an empty string rather than null before
                        // serialization.
                        dataObj.ErrorBlob = value is DBNull ? string.Empty : Convert.ToString(value);

                        byte[] buffer = dataObj.Serialize();
                        // No Flush follows this Write, unlike the commands that flush after each
                        // record.
                        mmFile.Write(buffer, 0, c_recordLength);
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }
    }
}
