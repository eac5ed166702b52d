/*
 * Answers a request for weld process combinations filtered by a visibility flag taken from the
 * request message. Process runs one SQL CE query, obtains a shared-memory view from ViewManager,
 * and writes each returned row into it as a serialized ProcessCombinations record. The view number
 * and the count of written rows go back to the caller in a ProcessResult.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetProcessCombinations : Command
    {
        /// <summary>
        /// Byte offset of the Int32 visibility value, which fills message bytes 4 to 7.
        /// </summary>
        const int VISIBLE_OFFSET = 4;

        /// <summary>
        /// The join with SPIFlashVariables keeps the combinations whose Machine is at most the
        /// welder's EngineSize. That table holds one row; with none, nothing is returned.
        /// </summary>
        const string SQL =
            "SELECT     Combinations.ComboID, Combinations.ProcessNameID, Combinations.WireTypeID, " +
            "           Combinations.WireAlloyID, Combinations.WireSizeID, Combinations.GasID, " +
            "           Combinations.ProcessProgramID " +
            "FROM       Combinations INNER JOIN ProcessName ON " +
            "   Combinations.ProcessNameID = ProcessName.[Name ID] INNER JOIN SPIFlashVariables ON " +
            "   Combinations.Machine <= SPIFlashVariables.EngineSize " +
            "WHERE      (Combinations.Visible = {0}) AND " +
            "   (ProcessName.ProcessEnabled = 1) AND " +
            "   (Combinations.ProcessNameID <> 10) AND " +
            "   (Combinations.Metric = 0)";

        public GetProcessCombinations(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Offset 8 is the first byte after that Int32.
        /// </summary>
        public override int GetViewNameOffset() { return 8; }

        private Int32 visible
        {
            // BitConverter follows the device byte order; on a little-endian device the bytes 01
            // 00 00 00 give 1, and the query then filters on Visible = 1.
            get { return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            // The view is requested only after the query has run, so a failing query never obtains
            // a view.
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, visible), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    ProcessCombinations pc = new ProcessCombinations();

                    object value;
                    value = rs["ProcessNameID"];
                    // DBNull becomes 0. A value outside -32768 to 32767 makes Convert.ToInt16
                    // throw, and the rows already written stay in the view.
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
                    // ProcessProgramID is stored in the record's ReferenceNumber field.
                    pc.ReferenceNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    byte[] buff = pc.Serialize();

                    file.Write(buff, 0, buff.Length);
                    file.Flush();

                    results.recordsAffected++;
                }
                rs.Close();
            }
            return results;
        }
    }
}
