/*
 * Builds the list of visible, enabled process programs for a machine size and writes one
 * serialized record per program into a named memory-mapped view. The request carries the machine
 * size at byte 4, and Process formats it into the query. The query joins Combinations with its
 * process, wire type, alloy, size and gas lookup tables. Each row's columns are copied into a
 * MotomanLargeFile entity, with nulls turned into empty strings, zero or a default time. Records
 * go into the view in ProcessProgramID order, one after another, and recordsAffected tells how
 * many were written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>Requests the list of visible, enabled process programs</summary>
    internal class GetMotomanLargeFile : Command
    {
        /// <summary>
        /// Two 16-bit fields sit at bytes 4 to 5 and 6 to 7, which is why the view name begins at
        /// byte 8.
        /// </summary>
        private const int c_engineSize = 4;
        private const int c_metricOnOff = 6;
        /// <summary>
        /// Only rows whose machine value is at or below the requested size pass, and process names
        /// with IDs 5, 6 and 10 are dropped even when enabled. The inner joins also drop any
        /// combination that lacks a match in one of the five lookup tables.
        /// </summary>
        private const string SQL = @"SELECT     Combinations.ProcessProgramID, Combinations.ComboID, Combinations.Visible,
            Combinations.ShortDescription, ProcessName.[Long Name], WireType.[Metal Name],
            WireAlloy.WireAlloyDesc, WireSize.[Size name], GasType.[Gas Description],
            Combinations.Metric, Combinations.Date
            
FROM       Combinations INNER JOIN WireAlloy ON 
        Combinations.WireAlloyID = WireAlloy.WireAlloyID INNER JOIN ProcessName ON 
        ProcessName.[Name ID] = Combinations.ProcessNameID INNER JOIN GasType ON 
        GasType.[Gas ID] = Combinations.GasID INNER JOIN WireSize ON 
        WireSize.[Wire Size ID] = Combinations.WireSizeID INNER JOIN WireType ON 
        WireType.WireTypeID = Combinations.WireTypeID
WHERE      (Combinations.Visible = 1) AND 
        (ProcessName.ProcessEnabled <> 0) AND 
        (Combinations.Machine <= {0}) AND 
        (ProcessName.[Name ID] <> 5) AND 
        (ProcessName.[Name ID] <> 10) AND 
        (ProcessName.[Name ID] <> 6)
ORDER BY   Combinations.ProcessProgramID";

        /// <summary>Constructs the GetMotomanLargeFile command</summary>
        /// <param name="msg">The message on which to construct the command</param>
        public GetMotomanLargeFile(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>Gets the offset within the message buffer of the start of the view name</summary>
        public override int GetViewNameOffset()
        {
            return 8;
        }

        /// <summary>Gets the machine size for the query</summary>
        /// <remarks>Only records containing a machine less than or equal to this size will be returned</remarks>
        public UInt32 EngineSize
        {
            // The stored value is only 16 bits wide, so after widening to 32 bits it still runs
            // from 0 to 65535. For example, bytes 0x10 0x00 at offset 4 give 16 on a little-endian
            // device.
            get
            { return BitConverter.ToUInt16(this.MessageBytes, c_engineSize); }
        }

        public UInt32 MetricOnOff
        {
            get
            { return BitConverter.ToUInt16(this.MessageBytes, c_metricOnOff); }
        }

        /// <summary>Processes the GetMotomanLargeFile command</summary>
        /// <returns>The result of the command's processing.
        /// <see cref="ProcessResult"/> ProcessResult</returns>
        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // The size is inserted into the query as text, so a request for 3 yields the filter
            // Combinations.Machine <= 3.
            using (SqlCeCommand qryCmd =
                    new SqlCeCommand(
                    String.Format(SQL, this.EngineSize),
                    DataStore.Connection))
            using (SqlCeResultSet resultSet = qryCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // Get view
                MemoryMappedFile mappedFile;
                // The view is opened only after the query has run, so a query that throws leaves
                // no view opened. A query with no rows still returns the view number, with zero
                // records.
                result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

                // Foreach record insert into view
                object value;
                while (resultSet.Read())
                {
                    MotomanLargeFile md = new MotomanLargeFile();

                    value = resultSet["ProcessProgramID"];
                    // The program and reference numbers are carried as text rather than numbers,
                    // and a null becomes an empty string.
                    md.TpNumber = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["ComboID"];
                    md.RefNumber = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Visible"];
                    md.Visible = (Byte)(value is DBNull ? 0 :
                        Convert.ToByte(value));

                    value = resultSet["ShortDescription"];
                    md.ProgramName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Long Name"];
                    md.ProcessName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Metal Name"];
                    md.WireTypeName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["WireAlloyDesc"];
                    md.WireAlloyName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Size Name"];
                    md.WireSizeName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Gas Description"];
                    md.GasName = value is DBNull ? string.Empty : value.ToString();

                    value = resultSet["Metric"];
                    md.Metric = (Byte)(value is DBNull ? 0 :
                        Convert.ToByte(value));

                    value = resultSet["Date"];
                    // A null date becomes a default SystemTime. Any non-null value must be a
                    // DateTime, or the cast throws.
                    md.TimeStamp = value is DBNull ? new OpenNETCF.Win32.SystemTime() :
                        OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)value);
                

                    byte[] buffer = md.Serialize();
                    // Each record is appended at the view's current position and flushed straight
                    // away, so records land back to back in query order.
                    mappedFile.Write(buffer, 0, buffer.Length);
                    mappedFile.Flush();

                    result.recordsAffected++;
                }

                // Close result set
                resultSet.Close();
            }

            return result;
        }
    }
}
