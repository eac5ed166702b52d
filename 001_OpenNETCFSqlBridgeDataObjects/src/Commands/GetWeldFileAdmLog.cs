/*
 * Fetches every WeldADM row whose time stamp matches a 16-byte SystemTime read from the request at
 * offset 4. Each row is written as a serialized WeldFileAdmLog into the view that ViewManager
 * returns for the request's view name. Columns are read by position, so the layout of the WeldADM
 * table drives the constructor arguments. The view number and row count are returned.
 */
using System;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetWeldFileAdmLog : Command
    {
        public GetWeldFileAdmLog(Message msg)
            : base(msg.MessageBytes)
        {
        }

        private const Int32 c_timeStampOffset = 4;

        public override Int32 GetViewNameOffset()
        {
            // The 16-byte time stamp spans bytes 4-19, so the parameters end at 20.
            return 4 + 16;
        }


        private SystemTime TimeStamp
        {
            get { return new SystemTime(this.MessageBytes, c_timeStampOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();
            // The SystemTime is parsed once and converted to a DateTime for an exact-match
            // comparison.
            SystemTime ts = this.TimeStamp;

            using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM WeldADM WHERE [Time Stamp] = @timeStamp", DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@timeStamp", ts.ToDateTime());

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before reading, so no matching row still returns a view
                    // number and a count of 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {
                        results.recordsAffected++;

                        // SELECT * with positional typed getters requires column 0 to be a
                        // date/time, column 1 an Int32 and columns 2 through 23 Int16. Adding,
                        // removing or reordering table columns shifts every argument.
                        WeldFileAdmLog walog = new WeldFileAdmLog(
                            new SystemTime(rs.GetDateTime(0)),  // index 0 = time stamp
                            rs.GetInt32(1),
                            rs.GetInt16(2),
                            rs.GetInt16(3),
                            rs.GetInt16(4),
                            rs.GetInt16(5),
                            rs.GetInt16(6),
                            rs.GetInt16(7),
                            rs.GetInt16(8),
                            rs.GetInt16(9),
                            rs.GetInt16(10),
                            rs.GetInt16(11),
                            rs.GetInt16(12),
                            rs.GetInt16(13),
                            rs.GetInt16(14),
                            rs.GetInt16(15),
                            rs.GetInt16(16),
                            rs.GetInt16(17),
                            rs.GetInt16(18),
                            rs.GetInt16(19),
                            rs.GetInt16(20),
                            rs.GetInt16(21),
                            rs.GetInt16(22),
                            rs.GetInt16(23)
                         ); 

                        Byte[] buffer = walog.Serialize();
                        this.view.Write(buffer, 0, buffer.Length);
                    }

                    rs.Close();
                    return results;
                }
            }
        }
    }
}
