// ------------------------------------------------------------------------------
//   Module Name      : GetProgramDetail.cs
//
//  Description       : Handles incoming requests for specific values of the 
//                      Get Program Detail
// ------------------------------------------------------------------------------

using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// GetProgramDetail - Command to query date and insert values into
    /// the ProgramDetail view.
    /// </summary>
    public class GetProgramDetail : Command
    {
        /// <summary>
        /// The program ID is read from bytes 4 to 7 of the message.
        /// </summary>
        private const int PROCESS_PROGRAM_ID_OFFSET = 4;
        /// <summary>
        /// Joins WeldList through BankCombos to Combinations and then to the gas, process, wire
        /// alloy, wire type and wire size tables. Because every join is an inner join, a weld whose
        /// combination lacks a matching row in any of these tables yields no result row.
        /// </summary>
        const string SQL = "SELECT        Combinations.Author, Combinations.ShortDescription, Combinations.LongDescription,               Combinations.Date, GasType.[Gas Description], ProcessName.[Long Name], WireAlloy.WireAlloyDesc,               WireType.[Metal Name], WireSize.[Size name], WeldList.WeldTAG, WeldList.WeldDescription FROM          BankCombos INNER JOIN    Combinations ON            BankCombos.CombinationID = Combinations.ComboID INNER JOIN    WeldList ON            BankCombos.ComboNumber = WeldList.WeldComboNum INNER JOIN    GasType ON            Combinations.GasID = GasType.[Gas ID] INNER JOIN    ProcessName ON            Combinations.ProcessNameID = ProcessName.[Name ID] INNER JOIN    WireAlloy ON            Combinations.WireAlloyID = WireAlloy.WireAlloyID INNER JOIN    WireSize ON            Combinations.WireSizeID = WireSize.[Wire Size ID] INNER JOIN    WireType ON            Combinations.WireTypeID = WireType.WireTypeID WHERE        (WeldList.Weld_Number = @WeldNumber)";
             
        /// <summary>
        /// Constructor for GetProgramDetail. Calls parent constructor
        /// and passes down Message object.
        /// </summary>
        /// <param name="msg">Message object from host</param>
        public GetProgramDetail(Message msg)
            : base(msg.MessageBytes)
        {
        }
        /// <summary>
        /// Returns the offset in the message byte array for where the 
        /// View Number begins. Overrides parent virtual function.
        /// </summary>
        /// <returns>Integer offset</returns>
        public override int GetViewNameOffset()
        {
            // The view name starts at byte 8, just after the 4-byte program ID that begins at
            // offset 4, so the two fields share no bytes.
            return 8;
        }

        /// <summary>
        /// BitConverter reads the value in the platform's byte order. On a little-endian device,
        /// the bytes 05 00 00 00 at offset 4 give 5.
        /// </summary>
        private int ProcessProgramID
        {
            get { return System.BitConverter.ToInt32(MessageBytes, PROCESS_PROGRAM_ID_OFFSET); }
        }

        /// <summary>
        /// Process function for GetProgramDetail command.
        /// </summary>
        /// <returns></returns>
        public override ProcessResult Process()
        {
            // recordsAffected starts at zero and rises by one for each row written. It stays zero
            // when no weld matches.
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command =
                new SqlCeCommand(SQL, DataStore.Connection))
            {
                // The program ID is bound to @WeldNumber, so it is compared with
                // WeldList.Weld_Number.
                command.Parameters.AddWithValue("@WeldNumber", this.ProcessProgramID);
                using (SqlCeResultSet rs = command.ExecuteResultSet(
                                               ResultSetOptions.Insensitive))
                {
                    IO.MemoryMappedFile mmf;
                    // The view is opened before any row is read, so viewNumber is set even when
                    // the query returns no rows.
                    result.viewNumber = ViewManager.GetView(base.ViewName, out mmf);
                    while (rs.Read())
                    {
                        // Each row gets a new ProgramDetail. Any column that is DBNull becomes an
                        // empty string, so none of the text fields set here is null when Serialize
                        // runs.
                        ProgramDetail detail = new ProgramDetail();
                        // Columns are looked up by name, so each name here must match its name in
                        // the SELECT list, including the bracketed names that contain spaces.
                        var vv = rs["Author"];
                        detail.Author = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["Gas Description"];
                        detail.GasName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["Size name"];
                        detail.WireSizeName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["WireAlloyDesc"];
                        detail.AlloyName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["Metal Name"];
                        detail.MetalName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["Long Name"];
                        detail.ProcessLongName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["Date"];
                        // A DBNull Date becomes a default SystemTime. Any other value is cast to
                        // DateTime and converted.
                        detail.TimeStamp = vv is System.DBNull ? new Win32.SystemTime() : Win32.SystemTime.FromDateTime((System.DateTime)vv);
                        vv = rs["ShortDescription"];
                        detail.ShortName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["LongDescription"];
                        detail.LongDescriptionBlob = vv is System.DBNull ? string.Empty : System.Convert.ToString(vv);
                        vv = rs["WeldTAG"];
                        detail.CustomShortName = vv is System.DBNull ? string.Empty : vv.ToString();
                        vv = rs["WeldDescription"];
                        detail.CustomLongDescriptionBlob = vv is System.DBNull ? string.Empty : System.Convert.ToString(vv);

                        // Each row is serialized, written to the view and flushed before the next
                        // row is read.
                        byte[] detail_bytes = detail.Serialize();
                        mmf.Write(detail_bytes, 0, detail_bytes.Length);
                        mmf.Flush();
                        result.recordsAffected++;
                    }
                    rs.Close();

                    return result;
                }
            }
        }

    }
}
