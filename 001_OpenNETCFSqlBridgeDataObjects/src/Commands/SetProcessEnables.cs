/*
 * Sets ProcessEnabled on one ProcessName row from a 4-byte ProcessEnables record read out of a
 * memory-mapped view. The row is chosen by the record's ProgramID, and the result carries that ID
 * along with the count of rows changed.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetProcessEnables : Command
    {
        #region SQL
        private const string UPDATE_SQL = "UPDATE " +
    "    ProcessName " +
"SET " +
"    ProcessEnabled = {1} " +
"WHERE " +
"    ([Name ID] = {0})";
        #endregion

        public SetProcessEnables(Message msg)
            : base(msg.MessageBytes)
        { }

        const int PROGRAM_ID_OFFSET = 4;

        public override int GetViewNameOffset()
        {
            // 6 follows the Int16 at offset 4, which spans bytes 4 and 5.
            return 6;
        }

        private Int16 ProgramID
        {
            get { return BitConverter.ToInt16(MessageBytes, PROGRAM_ID_OFFSET); }

        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            MemoryMappedFile map;
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            byte[] data = new byte[4];
            map.Read(data, 0, data.Length);

            /*******************************
             * Get the process enables object
             ********************************/
            ProcessEnables pe = ProcessEnables.Deserialize(data);

            string sqlString = string.Empty;

            // {0} takes the record's ProgramID and {1} its Enables value. For example, ProgramID 7
            // with Enables 1 yields SET ProcessEnabled = 1 WHERE ([Name ID] = 7).
            sqlString = string.Format(UPDATE_SQL, pe.ProgramID, pe.Enables);

            pr.newId = pe.ProgramID;

            using (SqlCeCommand cmd = new SqlCeCommand(sqlString, DataStore.Connection))
            {
                // A count of 0 means no ProcessName row has that Name ID.
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
