/*
 * Sends the full list of wire sizes, each as an ID and a size tag, to a shared-memory view.
 * Process reads every row of WireSize with no filter and serializes each as a
 * ProcessSetupWebPageWireSizes record. It writes each record to the view from ViewManager and
 * returns the view number and row count.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetProcessSetupWebPageWireSizes : Command
    {
        /// <summary>
        /// The brackets are needed because the column names contain spaces.
        /// </summary>
        const string SQL =
            "SELECT     [Wire Size ID], [Size TAG] " +
            "FROM       WireSize";

        public GetProcessSetupWebPageWireSizes(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset() { return 4; }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    ProcessSetupWebPageWireSizes wire = new ProcessSetupWebPageWireSizes();
                    object value;

                    value = rs["Wire Size ID"];
                    // A missing ID becomes 0 and a missing tag becomes an empty string before
                    // serialization.
                    wire.WireSizeID = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Size TAG"];
                    wire.WireSizeName = value is DBNull ? string.Empty : value.ToString();

                    byte[] buff = wire.Serialize();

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
