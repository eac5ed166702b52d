/*
 * Reads every row of the WelderInfo table and writes each to the view named in the request as a
 * WelderInfo record, with the asset number and physical location as text. The request carries no
 * selector, so the view name follows directly at byte 4.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Writes the welder's asset number and physical location, one WelderInfo record per row of
    /// the WelderInfo table, the record SetWelderInfo reads back.
    /// </summary>
    public class GetWelderInformation : Command
    {
        const string SQL = @"SELECT    AssetNumber, PhysicalLocation FROM      WelderInfo";

        public GetWelderInformation(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                // Opened before the loop, so an empty table returns a view number with
                // recordsAffected 0.
                result.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    WelderInfo info = new WelderInfo();
                    object o;

                    o = rs["AssetNumber"];
                    // NULL text is sent as an empty string. Any non-string column value is turned
                    // into text by ToString.
                    info.AssetNumber = o is DBNull ? string.Empty : o.ToString();
                    o = rs["PhysicalLocation"];
                    info.PhysicalLocation = o is DBNull ? string.Empty : o.ToString();

                    byte[] data = info.Serialize();
                    file.Write(data, 0, data.Length);
                    file.Flush();
                    // One count per record, so the caller reads that many WelderInfo records back.
                    result.recordsAffected++;
                }
                rs.Close();
            }

            return result;
        }
    }
}
