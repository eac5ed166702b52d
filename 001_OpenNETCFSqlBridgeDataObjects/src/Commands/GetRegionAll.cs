/*
 * Sends every row of the RegionConfig table to a shared-memory view. For each row, Process reads
 * the metric, CE program and scaling enables, the language, the selected flag and the region text.
 * It serializes them as a RegionAll record and writes it to the view from ViewManager. The view
 * number and row count are returned.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetRegionAll : Command
    {
        const string SQL =
            "SELECT        MetricEnable, " +
                "CEProgramEnable, " +
                "ScalingEnable, " +
                "Language, " +
                "Selected, " +
                "Region " +
            "FROM          RegionConfig";

        public GetRegionAll(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset() { return 4; }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            // SQL has no placeholders, so string.Format returns it unchanged. A brace added to the
            // query text would make it throw a FormatException.
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    RegionAll regionAll = new RegionAll();

                    object value;
                    value = rs["MetricEnable"];
                    // Each flag is read as Int16, with DBNull as 0.
                    regionAll.metric = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["CEProgramEnable"];
                    regionAll.ceprogram = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["ScalingEnable"];
                    regionAll.scaling = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Language"];
                    regionAll.language = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Selected"];
                    regionAll.selected = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Region"];
                    // A null region name is sent as an empty string.
                    regionAll.region = value is DBNull ? string.Empty : value.ToString();

                    byte[] dt = regionAll.Serialize();

                    file.Write(dt, 0, dt.Length);
                    file.Flush();

                    results.recordsAffected++;
                }
                rs.Close();
            }
            return results;
        }
    }
}
