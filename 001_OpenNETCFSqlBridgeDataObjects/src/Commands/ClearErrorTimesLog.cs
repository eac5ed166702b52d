/*
 * Deletes every ErrorLog row stamped earlier than a time carried in the incoming message and
 * reports how many rows were removed. Unlike the query commands, it writes nothing to a
 * memory-mapped view.
 */
using System.Collections.Generic;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class ClearErrorTimesLog : Command
    {
        /// <summary>
        /// The SystemTime in the message starts at byte 4 and spans the 16 bytes of a Win32
        /// SYSTEMTIME, so it ends at byte 19.
        /// </summary>
        private const int c_timeStampOffset = 4;

        private const string SQL = "DELETE FROM ErrorLog WHERE [Time Stamp] < @timeStamp";

        public SystemTime TimeStamp
        {
            get { return new SystemTime(MessageBytes, c_timeStampOffset); }
        }

        public ClearErrorTimesLog(Message msg) : base(msg.MessageBytes)
        { }

        /// <summary>
        /// Returns 0; Process never asks ViewManager for a view, so viewNumber is left unassigned
        /// here.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 0;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@timeStamp", TimeStamp.ToDateTime());
                // ExecuteNonQuery returns the number of deleted rows. The comparison is strict, so
                // rows stamped exactly at the given time are kept.
                result.recordsAffected = command.ExecuteNonQuery();
            }

            return result;
        }
    }
}
