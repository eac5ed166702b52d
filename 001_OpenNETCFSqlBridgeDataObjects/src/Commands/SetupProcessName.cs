/*
 * Writes every ProcessName row into a named view as one SelectedProcesses record, in ascending
 * [Name ID] order. Process first runs the query on the shared DataStore connection and only then
 * fetches the view. For each row it substitutes defaults for NULLs, serializes the entity and
 * writes it to the view.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Lists every process with its long name for process setup: one SelectedProcesses record per
    /// ProcessName row, in [Name ID] order, into the view named at offset 4.
    /// </summary>
    public class SetupProcessName : Command
    {
        private const string SQL = "SELECT [Name ID], [Long Name] " +
                                   "FROM ProcessName " +
                                   "ORDER BY [Name ID]";

        public SetupProcessName(Message msg)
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
            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet resultSet = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile map;
                result.viewNumber = ViewManager.GetView(this.ViewName, out map);
                while (resultSet.Read())
                {
                    SelectedProcesses entity = new SelectedProcesses();
                    object obj = resultSet["Name ID"];
                    // A NULL ID becomes 0. Convert.ToInt16 throws OverflowException for any ID
                    // outside -32768..32767.
                    entity.ProcessID = (obj is DBNull) ? (short)0 : Convert.ToInt16(obj);
                    obj = resultSet["Long Name"];
                    entity.ProcessLongName = (obj is DBNull) ? string.Empty : obj.ToString();

                    byte[] data = entity.Serialize();
                    // Each record is flushed as soon as it is written. For example, three rows
                    // give three serialized records and recordsAffected 3.
                    map.Write(data, 0, data.Length);
                    map.Flush();
                    result.recordsAffected++;
                }
                resultSet.Close();
            }
            // For an empty table the loop never runs: nothing is written and recordsAffected stays
            // 0.
            return result;
        }
    }
}
