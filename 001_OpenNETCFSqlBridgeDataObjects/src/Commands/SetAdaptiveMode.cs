/*
 * Sets the adaptive mode of one process program. The message carries two 16-bit values, an id at
 * byte 4 and a mode at byte 6, and both are placed into an UPDATE of the ProcessProgram table. The
 * number of rows changed is returned, and no view is read or written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetAdaptiveMode : Command
    {
        public SetAdaptiveMode(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int c_processprogram_IDOffset = 4;
        /// <summary>
        /// This is the offset of the mode value, directly after the 2-byte id.
        /// </summary>
        const int c_adaptive_mode = 6;

        const string UPDATE_SQL =   "UPDATE " +
                                    "   ProcessProgram " +
                                    "SET " +
                                    "   [Adaptive Mode] = {1} " +
                                    "WHERE " +
                                    "   ([Process Program ID] = {0}) ";

        public Int16 ProcessProgram_ID { get { return BitConverter.ToInt16(MessageBytes, c_processprogram_IDOffset); } }
        public Int16 Mode { get { return BitConverter.ToInt16(MessageBytes, c_adaptive_mode); } }

        public override int GetViewNameOffset()
        {
            // Returns 6 + 2 = 8, the first byte after the mode.
            return c_adaptive_mode + sizeof(Int16);
        }

        public override ProcessResult Process()
        {
            string sql = string.Empty;
            var results = new ProcessResult();

            
            sql = string.Format(UPDATE_SQL, this.ProcessProgram_ID, this.Mode);

            using (SqlCeCommand sqlCom = new SqlCeCommand(sql, DataStore.Connection))
            {
                // This is 0 when no process program has the given id.
                results.recordsAffected = sqlCom.ExecuteNonQuery();
            }

            return results;
        }
    }
}
