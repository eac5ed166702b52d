/*
 * Returns the ID set of each process combination that matches a requested visibility, machine size
 * and metric setting. Results are limited to enabled processes, and process name 10 is excluded.
 * Three 32-bit filters are read from the message and formatted into the query. Each matching row
 * becomes a ProcessCombinationsSubset of 16-bit IDs, which is serialized and appended to a named
 * memory-mapped view, and recordsAffected reports how many were written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>Requests a all process combinations</summary>
    internal class GetProcessCombinationsSubset : Command
    {
        /// <summary>
        /// Three 32-bit fields fill bytes 4 to 15, so the view name starts at byte 16.
        /// </summary>
        private const int VISIBLE_OFFSET = 4;
        private const int MACHINE_OFFSET = 8;
        private const int METRIC_OFFSET = 12;

        /// <summary>
        /// The placeholders are not numbered in the order they appear: {0} is the visibility, {1}
        /// the machine size and {2} the metric flag, matching the argument order in Process.
        /// </summary>
        private const string SQL = @"SELECT     Combinations.ComboID, Combinations.ProcessNameID, Combinations.WireTypeID,
            Combinations.WireAlloyID, Combinations.WireSizeID, Combinations.GasID,
            Combinations.ProcessProgramID
FROM       Combinations INNER JOIN ProcessName ON 
        Combinations.ProcessNameID = ProcessName.[Name ID]
WHERE      (Combinations.Machine <= {1}) AND 
        (Combinations.Visible = {0}) AND 
        (ProcessName.ProcessEnabled = 1) AND 
        (Combinations.ProcessNameID <> 10) AND 
        (Combinations.Metric = {2})";

        public GetProcessCombinationsSubset(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 16;
        }

        private Int32 visible
        {
            get
            { return BitConverter.ToInt32(this.MessageBytes, VISIBLE_OFFSET); }
        }

        private Int32 machine
        {
            get
            { return BitConverter.ToInt32(this.MessageBytes, MACHINE_OFFSET); }
        }

        private Int32 metric
        {
            get
            { return BitConverter.ToInt32(this.MessageBytes, METRIC_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand qryCmd =
                    new SqlCeCommand(
                    String.Format(SQL,visible, machine, metric),
                    DataStore.Connection))
            using (SqlCeResultSet resultSet = qryCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // Get view
                MemoryMappedFile mappedFile;
                result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

                // Foreach record insert into view
                object value;
                while (resultSet.Read())
                {
                    ProcessCombinationsSubset subset = new ProcessCombinationsSubset();


                    value = resultSet["ProcessNameID"];
                    // Every ID column follows the same rule: null becomes 0. A value beyond the
                    // signed 16-bit range makes Convert.ToInt16 throw, leaving the records already
                    // written in the view.
                    subset.ProcessID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["WireTypeID"];
                    subset.WireTypeID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["WireAlloyID"];
                    subset.WireAlloyID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["WireSizeID"];
                    subset.WireSizeID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["GasID"];
                    subset.GasID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["ComboID"];
                    subset.ComboID = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    value = resultSet["ProcessProgramID"];
                    // The ProcessProgramID column is stored as the record's reference number.
                    subset.ReferenceNumber = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));

                    byte[] buffer = subset.Serialize();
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
