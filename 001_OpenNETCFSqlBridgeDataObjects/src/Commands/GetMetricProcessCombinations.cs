/*
 * Streams metric process combinations into a memory-mapped view as one serialized record per row.
 * Process formats the Int32 visible value from message offset 4 into the query. The query keeps
 * only combinations whose process is enabled, whose ProcessNameID is not 10 and whose Metric flag
 * is 1. The seven columns of each row become a MetricProcessCombinations, which is serialized and
 * appended to the view. The record count goes back in the ProcessResult.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetMetricProcessCombinations : Command
    {
        #region SQL
        /// <summary>
        /// The join to SPIFlashVariables keeps the combinations whose Machine is at most the
        /// welder's EngineSize. That table holds one row; with none, nothing is returned.
        /// </summary>
        private const string SQL = 
"SELECT  " +
"    Combinations.ComboID, " +
       "Combinations.ProcessNameID, " +
"    Combinations.WireTypeID,  " +
"    Combinations.WireAlloyID, " +
"    Combinations.WireSizeID, " +
"    Combinations.GasID, " +
"    Combinations.ProcessProgramID " +
"FROM    " +
"    Combinations INNER JOIN " +
"    ProcessName ON  " +
"    Combinations.ProcessNameID = ProcessName.[Name ID] INNER JOIN " +
"    SPIFlashVariables ON  " +
"    Combinations.Machine <= SPIFlashVariables.EngineSize " +
"WHERE  " +
"    (Combinations.Visible = {0}) AND " +
"    (ProcessName.ProcessEnabled = 1) AND  " +
"   (Combinations.ProcessNameID <> 10)  AND " +
"   (Combinations.Metric = 1)";
        #endregion

        public GetMetricProcessCombinations(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>
        /// The visible value is an Int32 at bytes 4 through 7, and the view name offset 8 follows
        /// it directly.
        /// </summary>
        const int VISIBLE_OFFSET = 4;
        public override int GetViewNameOffset()
        {
            return 8;
        }

        private Int32 visible
        {
            get { return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, visible), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile map;
                // The view is obtained once, before the loop, so records are written one after
                // another in query order. With no rows nothing is written and recordsAffected
                // stays 0.
                pr.viewNumber = ViewManager.GetView(ViewName, out map);
                while(rs.Read())
                {
                    MetricProcessCombinations cmpc = new MetricProcessCombinations();
                    object obj;

                    obj = rs["ProcessNameID"];
                    // Columns are read by name, so their order in the SELECT does not matter here.
                    // NULL becomes 0, and Convert.ToInt16 throws OverflowException for values
                    // outside -32768 to 32767.
                    cmpc.ProcessID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["WireTypeID"];
                    cmpc.WireTypeID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["WireAlloyID"];
                    cmpc.WireAlloyID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["WireSizeID"];
                    cmpc.WireSizeID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["GasID"];
                    cmpc.GasID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["ComboID"];
                    cmpc.ComboID = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    obj = rs["ProcessProgramID"];
                    // ProcessProgramID is stored in the ReferenceNumber field.
                    cmpc.ReferenceNumber = obj is DBNull ? (short)0 : Convert.ToInt16(obj);

                    byte[] data = cmpc.Serialize();
                    map.Write(data, 0, data.Length);
                    // Flush is called after each record rather than once after the loop.
                    map.Flush();
                    pr.recordsAffected++;
                }
                rs.Close();
            }

            return pr;
        }
    }
}
