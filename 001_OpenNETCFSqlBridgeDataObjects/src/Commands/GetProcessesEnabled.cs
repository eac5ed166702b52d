/*
 * Lists the Name ID of every ProcessName row whose ProcessEnabled column equals the 32-bit value
 * at bytes 4 to 7 of the request. Each ID is written as a serialized ProcessesEnabled record into
 * a memory view, and recordsAffected counts the records.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetProcessesEnabled : Command
    {
        public GetProcessesEnabled(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        const int ENABLED_OFFSET = 4;
        /// <summary>
        /// The value is read in the machine's byte order and put into the query as a number, so 1
        /// gives ProcessEnabled = 1 and 0 gives ProcessEnabled = 0.
        /// </summary>
        private int ProcessEnabled
        {
            get { return BitConverter.ToInt32(MessageBytes, ENABLED_OFFSET); }
        }

        const string SQL = @"SELECT     [Name ID] FROM       ProcessName WHERE      (ProcessEnabled = {0})";

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, ProcessEnabled), DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // get the view and initialize it
                    MemoryMappedFile mf;
                    // The view is fetched before the loop, so a filter that matches nothing still
                    // returns a view number, with recordsAffected at 0.
                    results.viewNumber = ViewManager.GetView(ViewName, out mf);

                    while (rs.Read())
                    {
                        // hydrate the object on the fly
                        ProcessesEnabled pe = new ProcessesEnabled();

                        object proccessid = rs["Name ID"];
                        // A NULL Name ID is written as 0, and an ID outside the Int16 range
                        // throws.
                        pe.ProcessId = proccessid is DBNull ? (short)0 : Convert.ToInt16(proccessid);

                        // serialize it into the view
                        byte[] buffer = pe.Serialize();
                        mf.Write(buffer, 0, buffer.Length);
                        mf.Flush();

                        results.recordsAffected++;
                    }

                    rs.Close();
                }
            }

            return results;
        }        
    }
}
