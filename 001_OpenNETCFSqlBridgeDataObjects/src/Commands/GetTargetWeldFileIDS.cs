/*
 * Looks up the eight segment file IDs stored for one weld number in the WeldList table and writes
 * one serialized record per matching row into a shared memory-mapped view. The weld number comes
 * from a 32-bit integer in the incoming message bytes. Process binds that number as the query
 * parameter, opens a result set, obtains the view from ViewManager, and then streams the rows into
 * it. The caller gets back the view number and a count of rows written, which is zero when no row
 * matches.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

using WinMsg = OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetTargetWeldFileIDS : Command
    {
        private const int WELD_NUMBER_OFFSET = 4;

        private const string SQL =
            "SELECT       PreflowID, StartPowerID, StartPowerRampID, Weld1ID, CraterRampID, CraterID, StopRetractID, PostFlowID " +
            "FROM         WeldList " +
            "WHERE        (Weld_Number = @weldNumber)";

        public GetTargetWeldFileIDS(WinMsg.Message msg) : base(msg.MessageBytes) { }
        /// <summary>
        /// Reports byte 8 as the start of the view name, just past the four-byte weld number read
        /// at offset 4.
        /// </summary>
        public override int GetViewNameOffset() { return 8;}

        private int Weld_Number
        {
            // Reads bytes 4 to 7 of the message in the platform's byte order; a message shorter
            // than 8 bytes makes BitConverter throw.
            get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@weldNumber", Weld_Number);

                using (SqlCeResultSet rdr = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile mem;
                    // The view is taken before the first Read, so a view number is returned even
                    // when no row matches.
                    result.viewNumber = ViewManager.GetView(ViewName, out mem);

                    while (rdr.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.TargetWeldFileIDS twf = new OpenNETCF.SqlBridge.DataObjects.Entities.TargetWeldFileIDS();

                        //Retrieve Preflow file ID
                        object val;

                        val = rdr["PreflowID"];
                        // A NULL column becomes 0, while a non-null value outside the Int16 range
                        // makes Convert.ToInt16 throw OverflowException and ends the loop. The
                        // same rule applies to each ID below.
                        twf.PreflowID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve Start ID file ID
                        val = rdr["StartPowerID"];
                        // The StartPowerID column is stored in the StartID field.
                        twf.StartID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve Start Ramp file ID
                        val = rdr["StartPowerRampID"];
                        twf.StartRampID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve weld file ID
                        val = rdr["Weld1ID"];
                        twf.WeldID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve Crater Ramp ID
                        val = rdr["CraterRampID"];
                        twf.CraterRampID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve Crater ID
                        val = rdr["CraterID"];
                        twf.CraterID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve StopRetract ID
                        val = rdr["StopRetractID"];
                        twf.StopRetractID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        //Retrieve PostFlow ID
                        val = rdr["PostFlowID"];
                        twf.PostflowID = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        byte[] data = twf.Serialize();
                        // Each row's bytes are written with one Write call and flushed before the
                        // next row is read.
                        mem.Write(data, 0, data.Length);

                        //Flush
                        mem.Flush();
                        // Counts rows written to the view, not rows changed in the database.
                        result.recordsAffected++;
                    }
                    rdr.Close();
                    return result;
                }
            }
        }
    }
}
