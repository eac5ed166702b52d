/*
 * Builds the list of selectable process combinations. Two 16-bit parameters from the request
 * bytes, an engine size and a metric flag, filter the visible Combinations whose process is
 * enabled. Each row is packed into a LargeFile entry and appended to the memory-mapped view from
 * ViewManager.GetView. Because of the ORDER BY, records go out in ascending ProcessProgramID
 * order. The ProcessResult carries the view number and the count written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    internal class GetLargeFile : Command 
    {
        /// <summary>
        /// Offsets of two UInt16 values in MessageBytes, at bytes 4..5 and 6..7, ending just before
        /// the view-name offset of 8.
        /// </summary>
        private const int c_engineSize = 4;
        private const int c_metricOnOff = 6;

        private const string SQL = @"SELECT     Combinations.ComboID, Combinations.ProcessNameID, Combinations.WireTypeID,
            WireAlloy.WireAlloyIndex, Combinations.WireSizeID, Combinations.GasID,
            Combinations.ProcessProgramID
FROM       Combinations INNER JOIN WireAlloy ON
         Combinations.WireAlloyID = WireAlloy.WireAlloyID INNER JOIN ProcessName ON
         ProcessName.[Name ID] = Combinations.ProcessNameID
WHERE      (Combinations.Visible = 1) AND
        (ProcessName.ProcessEnabled <> 0) AND
        (Combinations.Machine <= {0}) AND
        (Combinations.Metric = {1})
ORDER BY   Combinations.ProcessProgramID";
        
        public GetLargeFile(Message msg)
            : base(msg.MessageBytes) 
        {
        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            return 8; 
        }
        
        /// <summary>
        /// Read as 16 bits and widened to UInt32, so the value never exceeds 65535.
        /// </summary>
        public UInt32 EngineSize
        {
            get { return BitConverter.ToUInt16(MessageBytes, c_engineSize); }
        }

        public UInt32 MetricOnOff
        {
            get { return BitConverter.ToUInt16(MessageBytes, c_metricOnOff); }
        }

        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();
            // With EngineSize 3 and MetricOnOff 0, the filters become (Combinations.Machine <= 3)
            // AND (Combinations.Metric = 0). This keeps every combination whose Machine value is 3
            // or below.
            using (SqlCeCommand selectCommand = new SqlCeCommand(String.Format(SQL, EngineSize, MetricOnOff), DataStore.Connection))
            using (SqlCeResultSet resultSet = selectCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

                while (resultSet.Read())
                {
                    LargeFile entry = new LargeFile();

                    object tmp;
                    tmp = resultSet["ProcessNameID"];
                    // Null columns become 0. Convert.ToByte throws OverflowException for an ID
                    // above 255, and the UInt16 fields throw for values above 65535 or below 0.
                    entry.Process = tmp is DBNull ? (byte)0 : Convert.ToByte(tmp);

                    tmp = resultSet["WireTypeID"];
                    entry.WireType = tmp is DBNull ? (byte)0 : Convert.ToByte(tmp);

                    tmp = resultSet["WireAlloyIndex"];
                    entry.WireAlloy = tmp is DBNull ? (UInt16)0 : Convert.ToUInt16(tmp);

                    tmp = resultSet["WireSizeID"];
                    entry.WireSize = tmp is DBNull ? (byte)0 : Convert.ToByte(tmp);

                    tmp = resultSet["GasID"];
                    entry.Gas = tmp is DBNull ? (byte)0 : Convert.ToByte(tmp);

                    tmp = resultSet["ProcessProgramID"];
                    entry.ProgramNumber = tmp is DBNull ? (UInt16)0 : Convert.ToUInt16(tmp);

                    // send process 
                    byte[] data = entry.Serialize();
                    file.Write(data, 0, data.Length);
                    file.Flush();
                    rVal.recordsAffected++;
                }

                // The return sits outside the using blocks, so the command and result set are
                // already disposed when the result is handed back.
                resultSet.Close();
            }

            return rVal;
        }

        #endregion
    }
}
