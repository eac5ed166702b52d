/*
 * Looks up one row of the Combinations table by the combination id in the request and writes it to
 * the view as a ProcessCombinations record. The id is read from the message and passed as a query
 * parameter. Every matching row is serialized and appended to the view, and each NULL column
 * becomes 0.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Returns the process, wire, gas and reference number of one combination (the CombinationID
    /// a bank combo points at) as a ProcessCombinations record.
    /// </summary>
    public class GetCombination : Command
    {
        /// <summary>
        /// The combination ID is an Int16 at byte 4, so the view name starts at 6.
        /// </summary>
        private const int COMBINATION_ID_OFFSET = 4;

        private const string SQL =
            "SELECT     ComboID, ProcessNameID, WireTypeID, WireAlloyID, WireSizeID, GasID, ProcessProgramID " +
            "FROM       Combinations " +
            "WHERE      (ComboID = @comboID)";

        public GetCombination(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // COMBINATION_ID_OFFSET plus the two bytes of the Int16 id: 4 + 2 = 6.
            return 6;
        }

        private Int16 CombinationID
        {
            // Read from bytes 4 and 5. A message shorter than 6 bytes makes BitConverter throw,
            // and the service answers that with recordsAffected -1.
            get { return BitConverter.ToInt16(MessageBytes, COMBINATION_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // Widened to int for the parameter. A negative id such as -1 keeps its value and
                // simply matches no row.
                cmd.Parameters.AddWithValue("@comboID", (int)CombinationID);

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile file;
                    // Opened before reading, so an unknown id still returns a view number, with
                    // recordsAffected 0.
                    results.viewNumber = ViewManager.GetView(ViewName, out file);

                    while (rs.Read())
                    {
                        ProcessCombinations pc = new ProcessCombinations();

                        object value;
                        value = rs["ProcessNameID"];
                        pc.ProcessID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["WireTypeID"];
                        pc.WireTypeID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["WireAlloyID"];
                        pc.WireAlloyID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["WireSizeID"];
                        pc.WireSizeID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["GasID"];
                        pc.GasID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["ComboID"];
                        pc.ComboID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                        value = rs["ProcessProgramID"];
                        // The record's ReferenceNumber comes from the ProcessProgramID column, not
                        // from a column of that name.
                        pc.ReferenceNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                        byte[] buff = pc.Serialize();
                        file.Write(buff, 0, buff.Length);
                        file.Flush();

                        results.recordsAffected++;
                    }
                    rs.Close();
                }
            }
            return results;
        }
    }
}
