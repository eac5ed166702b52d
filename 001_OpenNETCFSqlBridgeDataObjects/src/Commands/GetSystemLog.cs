/*
 * Dumps the whole SystemChangeLog table, newest entry first, into a memory-mapped view. Each row
 * is converted to a SystemLog entry and its blob is echoed to the debug output. A fixed 284 bytes
 * of the serialized entry are then written to the view from ViewManager.GetView. No request
 * parameters are read from the message.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    internal class GetSystemLog : Command 
    {
        private const string SQL = @"SELECT [TimeStamp], [Bank Number], [Weld File Number], [Sequence State], [System Log Type],
        [System Data Blob]
FROM   SystemChangeLog
ORDER BY   [TimeStamp] DESC";
        
        public GetSystemLog(Message msg)
            : base(msg.MessageBytes) 
        {
        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            // The parameterised commands read a value at offset 4 and return 8. Nothing is read
            // from MessageBytes here, and 4 is returned.
            return 4; 
        }

        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();

            using (SqlCeCommand selectCommand = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet resultSet = selectCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

                while (resultSet.Read())
                {
                    SystemLog entry = new SystemLog();
                    object tmp;

                    tmp = resultSet["TimeStamp"];
                    // Comparing against DBNull.Value performs the same null check as an is DBNull
                    // test. A null timestamp becomes a default SystemTime.
                    entry.TimeStamp = tmp == DBNull.Value ? new Win32.SystemTime() : Win32.SystemTime.FromDateTime((DateTime)tmp);

                    tmp = resultSet["Bank Number"];
                    entry.BankNumber = tmp == DBNull.Value ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["Weld File Number"];
                    entry.WeldFileNumber = tmp == DBNull.Value ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["Sequence State"];
                    entry.SequenceState = tmp == DBNull.Value ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["System Log Type"];
                    entry.SystemLogType = tmp == DBNull.Value ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["System Data Blob"];
                    entry.SystemDataBlob = tmp == DBNull.Value ? string.Empty : Convert.ToString(tmp);
                    // Writes the raw blob column, followed by CRLF, to the debug output for every
                    // row.
                    DebugMessage.DebugMsg(String.Format("{0}\r\n", resultSet["System Data Blob"]));
                    byte[] data = entry.Serialize();
                    // Exactly 284 bytes are copied per entry regardless of data.Length, so each
                    // record takes a fixed-size slot in the view. Unlike the other commands, no
                    // Flush follows each write.
                    file.Write(data, 0, 284);
                    rVal.recordsAffected++;
                }
                
                resultSet.Close();
                return rVal;
            }
        }
        #endregion
    }
}
