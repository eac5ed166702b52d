/*
 * Finds combination rows that match five ids and writes each match into a memory-mapped view. The
 * ids are read as 32-bit integers at fixed offsets in the message bytes. Process formats them into
 * the SQL text and runs it on the shared DataStore connection. It serializes every row as a
 * ComboID record to the writer that ViewManager returns for ViewName, and the view number and row
 * count come back in the ProcessResult.
 */
using System;

using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetComboID : Command
    {
        public GetComboID(Message msg) : base(msg.MessageBytes) { }

        /// <summary>
        /// Each id is a 4-byte int, so the five fields fill bytes 4 to 23, and the view name offset
        /// of 24 follows right after the last one.
        /// </summary>
        const int WIRE_ALLOY_ID_OFFSET = 8;
        const int WIRE_TYPE_ID_OFFSET = 4;
        const int WIRE_SIZE_ID_OFFSET = 12;
        const int GAS_ID_OFFSET = 16;
        const int PROCESS_ID_OFFSET = 20;

        /// <summary>
        /// Placeholder indices follow the Format argument order in Process, not the WHERE order:
        /// {0} type, {1} alloy, {2} size, {3} gas, {4} process. With type 3 and gas 7, the text
        /// reads (GasID = 7) ... (WireTypeID = 3). The LEFT JOIN keeps combinations that have no
        /// weight row, and their Weight comes back null.
        /// </summary>
        const string SQL = 
            "SELECT " +
            "    ComboID, WireWeight.Weight, ShortDescription " +
            "FROM " +
            "    Combinations LEFT JOIN " +
            "    WireWeight ON " +
            "    Combinations.WireTypeID = WireWeight.TypeID AND " +
            "    Combinations.WireSizeID = WireWeight.SizeID AND " +
            "    Combinations.WireAlloyID = WireWeight.AlloyID " +
            "WHERE " +
            "    (GasID = {3}) AND " + 
            "    (WireSizeID = {2}) AND " +
            "    (WireTypeID = {0}) AND " +
            "    (WireAlloyID = {1}) AND " +
            "    (ProcessNameID = {4}) ";

        public override int GetViewNameOffset()
        {
            return 24;
        }

        private int WireTypeID
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, WIRE_TYPE_ID_OFFSET);
            }
        }

        private int WireAlloyId
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, WIRE_ALLOY_ID_OFFSET);
            }
        }

        private int WireSizeId
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, WIRE_SIZE_ID_OFFSET);
            }
        }

        private int GasId
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, GAS_ID_OFFSET);
            }
        }

        private int ProcessId
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, PROCESS_ID_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            string sql = string.Format(SQL, WireTypeID, WireAlloyId, WireSizeId, GasId, ProcessId);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
                {

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile writer = null;
                    // The view is fetched before the loop, so a query with no rows still returns a
                    // view number, with recordsAffected at 0.
                    result.viewNumber = ViewManager.GetView(ViewName, out writer);

                    while (rs.Read())
                    {
                        ComboID id = new ComboID();

                        object val = rs["ComboID"];
                        // Null columns become 0 or an empty string, and a value outside the short
                        // range makes Convert.ToInt16 throw.
                        id.ComboId = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["Weight"];
                        id.WireWeight = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["ShortDescription"];
                        id.UIMName = (val is DBNull) ? string.Empty : val.ToString();

                        byte[] data = id.Serialize();
                        writer.Write(data, 0, data.Length);
                        writer.Flush();
                        result.recordsAffected++;
                    }

                    rs.Close();

                    return result;
                }
            }
        }
    }
}
