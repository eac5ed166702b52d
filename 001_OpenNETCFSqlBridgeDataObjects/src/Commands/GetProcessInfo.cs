/*
 * Looks up the combinations with a given ProcessProgramID and writes them to a shared-memory view
 * as ProcessInfo records. Process reads the ID from the request message and formats it into the
 * query. It converts each row, joined with its WireAlloy entry, field by field, then serializes it
 * and writes it to the view obtained from ViewManager. The view number and row count are returned.
 * The join is inner, so a combination with no matching WireAlloy row is not returned.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetProcessInfo : Command
    {
        /// <summary>
        /// The Int16 ProcessProgramID fills message bytes 4 and 5.
        /// </summary>
        const int c_processProgramIDOffset = 4;

        /// <summary>
        /// Only slot {1} is used, and Process passes the same ProcessProgramID in both slots. The
        /// received value is matched against ProcessProgramID.
        /// </summary>
        const string SQL =
            "SELECT     Combinations.ProcessProgramID, Combinations.ProcessNameID, " +
            "           Combinations.WireSizeID, Combinations.WireTypeID, Combinations.GasID, " +
            "           Combinations.ShortDescription, WireAlloy.WireAlloyIndex " +
            "FROM       Combinations INNER JOIN WireAlloy ON " +
            "   Combinations.WireAlloyID = WireAlloy.WireAlloyID " +
            "WHERE      (Combinations.ProcessProgramID = {1})";

        public GetProcessInfo(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Offset 6 is the first byte after that Int16.
        /// </summary>
        public override int GetViewNameOffset() { return 6; }

        private Int16 ProcessProgramID
        {
            // On a little-endian device the bytes 2A 00 give 42, so the query selects rows with
            // ProcessProgramID = 42.
            get { return BitConverter.ToInt16(MessageBytes, c_processProgramIDOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, ProcessProgramID, ProcessProgramID), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    ProcessInfo pi = new ProcessInfo();
                    object value;

                    value = rs["WireTypeID"];
                    // Wire type, wire size and gas are narrowed to Byte. DBNull becomes 0, and
                    // Convert.ToByte throws for any value outside 0 to 255.
                    pi.WireType = value is DBNull ? (Byte)0 : Convert.ToByte(value);

                    value = rs["WireSizeID"];
                    pi.WireSize = value is DBNull ? (Byte)0 : Convert.ToByte(value);

                    value = rs["GasID"];
                    pi.Gas = value is DBNull ? (Byte)0 : Convert.ToByte(value);

                    value = rs["WireAlloyIndex"];
                    // The UInt16 conversions throw for negative values and for values above 65535.
                    pi.AlloyIndex = value is DBNull ? (UInt16)0 : Convert.ToUInt16(value);

                    value = rs["ProcessProgramID"];
                    pi.FixedRefNumber = value is DBNull ? (UInt16)0 : Convert.ToUInt16(value);

                    value = rs["ProcessNameID"];
                    pi.ProcessNameID = value is DBNull ? (UInt16)0 : Convert.ToUInt16(value);

                    value = rs["ShortDescription"];
                    // A null description is sent as an empty string.
                    pi.ShortDescription = value is DBNull ? string.Empty : value.ToString();

                    pi.Spare = 0;

                    byte[] buff = pi.Serialize();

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
