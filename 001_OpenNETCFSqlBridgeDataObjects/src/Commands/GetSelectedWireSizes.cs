/*
 * Lists the wire sizes used by combinations with a given Visible value, which is read as an Int32
 * from the request at offset 4. The query joins Combinations to WireSize and returns each distinct
 * pair of ID and size tag. Every pair becomes a SelectedWireSizes record written to the view that
 * ViewManager returns for the request's view name, and the count and view number are returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetSelectedWireSizes : Command
    {
        public GetSelectedWireSizes(Message msg)
            : base(msg.MessageBytes)
        {

        }

        private const Int32 VISIBLE_OFFSET = 4;

        private const String SQL = "SELECT DISTINCT Combinations.WireSizeID, WireSize.[Size TAG] FROM            Combinations INNER JOIN      WireSize ON              Combinations.WireSizeID = WireSize.[Wire Size ID] WHERE           (Combinations.Visible = @visible)";

        public override Int32 GetViewNameOffset()
        {
            // The Int32 Visible value covers bytes 4-7, so the parameters end at 8.
            return 8;
        }

        private Int32 Visible
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetSelectedWireSizes.VISIBLE_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@visible", this.Visible);

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before any row is read, so no matches still yields a
                    // view number and a count of 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {

                        Entities.SelectedWireSizes selectedWireSizes;
                        Object oVal;
                        byte[] buffer;

                        selectedWireSizes = new Entities.SelectedWireSizes();

                        oVal = rs["WireSizeID"];
                        selectedWireSizes.WireSizeID = oVal is DBNull ? (Int16)0 : Convert.ToInt16(oVal);

                        oVal = rs["Size TAG"];
                        // A NULL size tag becomes an empty string; other values go through
                        // ToString.
                        selectedWireSizes.SizeName = oVal is DBNull ? String.Empty : oVal.ToString();

                        buffer = selectedWireSizes.Serialize();

                        this.view.Write(buffer, 0, buffer.Length);
                        this.view.Flush();

                        results.recordsAffected++;
                    }

                    rs.Close();

                    return results;
                }
            }
        }       
    }

}
