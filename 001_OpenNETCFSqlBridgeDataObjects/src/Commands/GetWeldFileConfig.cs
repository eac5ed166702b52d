/*
 * Serves a request for weld configuration rows. The message carries a 32-bit config ID at byte 4
 * and a view name starting at byte 8. Process reads the ID and calls GetConfig to query
 * WeldConfig. It then writes each row's serialized bytes back to back into the memory-mapped view
 * that ViewManager returns for that name. The view number and the row count go back in the
 * ProcessResult.
 */
using System;
using System.Collections.Generic;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetWeldFileConfig : Command
    {
        /// <summary>
        /// Byte offset of the 32-bit config ID in the message; it fills bytes 4 to 7, ending where
        /// the view name begins.
        /// </summary>
        private const int c_weldConfigID = 4;
        private const string GET_CONFIG_SQL = "SELECT WeldConfigID, SeqSel, TrigDualSched, DualSchedule, TrigProgSel FROM   WeldConfig WHERE  WeldConfigID = {0}";

        public GetWeldFileConfig(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // The view name follows the four-byte config ID at offset 4, so it starts at byte 8.
            return 8;
        }

        private int WeldConfigID
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, c_weldConfigID);
            }
        }

        public static WeldFileConfig[] GetConfig(int weldFileConfigID)
        {
            using (SqlCeCommand command = new SqlCeCommand(string.Format(GET_CONFIG_SQL, weldFileConfigID), DataStore.Connection))
            {
                List<WeldFileConfig> results = new List<WeldFileConfig>();

                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (rs.Read())
                    {
                        // A NULL column becomes 0 or false, so every row yields an entry. Each
                        // getter's index must match the column's position in the SELECT list.
                        results.Add(new WeldFileConfig(
                            (rs.IsDBNull(0) ? (short)0 : rs.GetInt16(0)),
                            (rs.IsDBNull(1) ? (short)0 : rs.GetInt16(1)),
                            ((!rs.IsDBNull(2)) && rs.GetBoolean(2)),
                            ((!rs.IsDBNull(3)) && rs.GetBoolean(3)),
                            ((!rs.IsDBNull(4)) && rs.GetBoolean(4))));
                    }

                    rs.Close();

                    return results.ToArray();
                }
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();

            MemoryMappedFile mmf;
            res.viewNumber = ViewManager.GetView(this.ViewName, out mmf);


            // Rows go out one after another in query order. With no match nothing is written and
            // recordsAffected stays 0, though the view number is still set because the view is
            // opened first.
            foreach (WeldFileConfig config in GetConfig(this.WeldConfigID))
            {
                res.recordsAffected++;

                byte[] buff = config.Serialize();
                mmf.Write(buff, 0, buff.Length);
            }

            return res;
        }       
    }
}
