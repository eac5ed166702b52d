/*
 * Dumps the whole SystemChangeLog, newest entry first and without any blob column, into a
 * memory-mapped view. Each row becomes a 24-byte SystemLogNoBlob record holding a time stamp and
 * four Int16 fields, written back to back. The view is requested after the query runs, and the
 * result reports the view number and the record count.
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
    internal class GetSystemLogNoBlob : Command
    {
        /// <summary>
        /// DESC puts the most recent entry at the start of the view.
        /// </summary>
        private const string SQL = @"SELECT     [TimeStamp], [Bank Number], [Weld File Number], " +
            "[Sequence State], [System Log Type] FROM       SystemChangeLog ORDER BY   [TimeStamp] DESC";

        public GetSystemLogNoBlob(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Returns 4; no filter values are read from the message.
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
                        SystemLogNoBlob dataObj = new SystemLogNoBlob();

                        object value = resultSet["TimeStamp"];
                        // A NULL time stamp becomes a SystemTime from its parameterless
                        // constructor. Otherwise the value must be a DateTime, because it is cast
                        // directly.
                        dataObj.TimeStamp = value is DBNull ? new OpenNETCF.Win32.SystemTime() : 
                            OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)value);
                        value = resultSet["Bank Number"];
                        // NULL becomes 0, and values outside the Int16 range make Convert.ToInt16
                        // throw.
                        dataObj.BankNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = resultSet["Weld File Number"];
                        dataObj.WeldFileNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = resultSet["Sequence State"];
                        dataObj.SequenceState = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = resultSet["System Log Type"];
                        dataObj.SystemLogType = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        
                        byte[] buffer = dataObj.Serialize();
                        // Writes SystemLogNoBlob.Length, 24 bytes, which is the whole serialized
                        // buffer: 16 bytes of time stamp plus four 2-byte fields. Records are not
                        // flushed one by one here.
                        mmFile.Write(buffer, 0, SystemLogNoBlob.Length);
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }
    }
}
