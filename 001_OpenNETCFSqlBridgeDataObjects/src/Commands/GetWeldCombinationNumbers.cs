/*
 * Reads the combination number and weld number of every WeldList row, with no filter. Each pair is
 * written as a serialized WeldCombinationNumbers record into a memory view, and recordsAffected
 * counts the records.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldCombinationNumbers : Command
    {
        public GetWeldCombinationNumbers(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Returns 4, unlike the commands that place a 32-bit query value at offsets 4 to 7 and so
        /// return 8. This request carries no such value.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        const string SQL = @"SELECT     WeldComboNum, Weld_Number FROM       WeldList";
        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            // SQL has no placeholders, so string.Format returns it unchanged.
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // get the view and initialize it
                    MemoryMappedFile mf;
                    // The view is taken before the loop, so an empty WeldList still yields a view
                    // number with recordsAffected at 0.
                    results.viewNumber = ViewManager.GetView(ViewName, out mf);

                    while (rs.Read())
                    {
                        // hydrate the object
                        WeldCombinationNumbers wcn = new WeldCombinationNumbers();

                        object weldcomboid = rs["WeldComboNum"];
                        // A NULL becomes 0. A value beyond the Int16 range throws and stops the
                        // loop after earlier records were written.
                        wcn.WeldComboNumbers = weldcomboid is DBNull ? (short)0 : Convert.ToInt16(weldcomboid);

                        object weldsubid = rs["Weld_Number"];
                        wcn.WeldNumbers = weldsubid is DBNull ? (short)0 : Convert.ToInt16(weldsubid);

                        // serialize it into the view
                        byte[] buffer = wcn.Serialize();
                        mf.Write(buffer, 0, buffer.Length);
                        mf.Flush();

                        results.recordsAffected++;
                    }

                    rs.Close();

                    return results;
                }
            }
        }
    }
}
