/*
 * Looks up the eight step IDs of one weld in the WeldList table and writes them into a memory
 * view. The weld number comes from bytes 4 to 7 of the request. Process formats that number into
 * the query and gets the view from ViewManager. For each matching row it fills an IDTargets,
 * serializes it and appends it to the view, counting rows in the result.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetIDTargets : Command
    {
        public GetIDTargets(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Returns 8, the first byte past the four-byte weld number read at offset 4.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 8;
        }

        const int WELD_NUMBER_OFFSET = 4;
        /// <summary>
        /// Reads four bytes at offset 4 in the machine's byte order. On a little-endian device,
        /// bytes 05 00 00 00 give 5, and the query then filters on Weld_Number = 5.
        /// </summary>
        private int Weld_Number
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        /// <summary>
        /// Columns are read by name below, so their order in this SELECT does not matter.
        /// </summary>
        const string SQL = @"SELECT     PreflowID, StartPowerID, StartPowerRampID, Weld1ID, CraterRampID, CraterID, StopRetractID, PostFlowID FROM       WeldList WHERE      (WeldList.Weld_Number = {0})";
        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, Weld_Number), DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // get the view and initialize it
                    MemoryMappedFile mf;
                    // The view is taken once, before the loop, so the rows' records follow one
                    // another in the same view. With no matching row the view number is still
                    // returned and recordsAffected stays 0.
                    results.viewNumber = ViewManager.GetView(ViewName, out mf);

                    while (rs.Read())
                    {
                        // hydrate the object
                        IDTargets bt = new IDTargets();

                        object preflow = rs["PreflowID"];
                        // A NULL ID becomes 0. A value outside the Int16 range makes
                        // Convert.ToInt16 throw, which ends Process after any earlier rows were
                        // already written.
                        bt.PreflowID = preflow is DBNull ? (short)0 : Convert.ToInt16(preflow);

                        object start = rs["StartPowerID"];
                        bt.StartID = start is DBNull ? (short)0 : Convert.ToInt16(start);

                        object start_ramp = rs["StartPowerRampID"];
                        bt.StartRampID = start_ramp is DBNull ? (short)0 : Convert.ToInt16(start_ramp);

                        object weld = rs["Weld1ID"];
                        bt.WeldID = weld is DBNull ? (short)0 : Convert.ToInt16(weld);

                        object crater_ramp = rs["CraterRampID"];
                        bt.CraterRampID = crater_ramp is DBNull ? (short)0 : Convert.ToInt16(crater_ramp);

                        object crater = rs["CraterID"];
                        bt.CraterID = crater is DBNull ? (short)0 : Convert.ToInt16(crater);

                        object retract_stop = rs["StopRetractID"];
                        bt.RetractStopID = retract_stop is DBNull ? (short)0 : Convert.ToInt16(retract_stop);

                        object postflow = rs["PostFlowID"];
                        bt.PostflowID = postflow is DBNull ? (short)0 : Convert.ToInt16(postflow);

                        // serialize it into the view
                        byte[] buffer = bt.Serialize();
                        mf.Write(buffer, 0, buffer.Length);
                        mf.Flush();

                        // recordsAffected ends equal to the number of records written to the view.
                        results.recordsAffected++;
                    }

                    rs.Close();
                }
            }

            return results;
        }        
    }
}
