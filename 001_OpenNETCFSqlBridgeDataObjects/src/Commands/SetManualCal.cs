/*
 * Applies a manual calibration to the database. It reads a fixed 12-byte record from the
 * memory-mapped view named in the message and deserializes it with ManualCal.Deserialize. Its six
 * values are then written into AutoCalVariables.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetManualCal : Command
    {

        public SetManualCal(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // The view name begins directly after the first four bytes, because this message
            // carries no other fields.
            return 4;   // Start Manual calibration view string
        }

        /// <summary>
        /// There is no WHERE clause, so every row of AutoCalVariables receives the same values.
        /// </summary>
        const string UPDATE_SQL =
        "UPDATE    AutoCalVariables " +
        "SET       MaxWFS = @MaxWFS, MinVoltsCalPoint = @MinVCalPt, MaxVoltsCalPoint = @MaxVCalPt, MinWFSCalPoint = @MinWFSCalPt, " +
        "          MaxWFSCalPoint = @MaxWFSCalPt, ManualCalStatus = @CalStatus";

        public override ProcessResult Process()
        {
            // if we fail, this gets reported
            ProcessResult processResult = new ProcessResult();

            MemoryMappedFile mmf;

            processResult.viewNumber = ViewManager.GetView(ViewName, out mmf);

            byte[] buffer = new byte[12];   // 12 byte length; MaxWFS, MinVCalPt, MaxVCalPt, MinWFSCalPt, MaxWFSCalPt, CalStatus
            // The view must be opened before this read.
            mmf.Read(buffer, 0, buffer.Length);

            ManualCal mc = ManualCal.Deserialize(buffer);

            string sqlString = string.Empty;

            sqlString = UPDATE_SQL;

            using (SqlCeCommand c = new SqlCeCommand(sqlString, DataStore.Connection))
            {
                c.Parameters.AddWithValue("@MaxWFS", mc.MaxWFS);
                c.Parameters.AddWithValue("@MinVCalPt", mc.MinVCalPt);
                c.Parameters.AddWithValue("@MaxVCalPt", mc.MaxVCalPt);
                c.Parameters.AddWithValue("@MinWFSCalPt", mc.MinWFSCalPt);
                c.Parameters.AddWithValue("@MaxWFSCalPt", mc.MaxWFSCalPt);
                c.Parameters.AddWithValue("@CalStatus", mc.CalStatus);

                // Reports how many rows were updated, which is 0 when AutoCalVariables is empty.
                processResult.recordsAffected = c.ExecuteNonQuery();
            }

            return processResult;
        }
    }
}
