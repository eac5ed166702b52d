/*
 * Copies the whole FCC_ID table, with no filter, into the view named in the request. Each row's
 * Index and Value are placed in an FCCIDs entity, serialized and written to the view, and the view
 * number and row count are returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetFCCIDs : Command
    {
        public GetFCCIDs(Message msg)
            : base(msg.MessageBytes)
        {
        }

        private const String SQL =
        @"SELECT        [Index], Value FROM          FCC_ID ";

        public override Int32 GetViewNameOffset()
        {
            // No parameters follow the first four bytes, so the view name offset is 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            // The stacked using blocks dispose the result set before the command.
            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                while (rs.Read())
                {
                    Entities.FCCIDs entFCCIDs;
                    Object oVal;
                    byte[] buffer;

                    entFCCIDs = new Entities.FCCIDs();

                    oVal = rs["Index"];
                    entFCCIDs.IndexID = oVal is DBNull ? (Int16)0 : Convert.ToInt16(oVal);

                    oVal = rs["Value"];
                    // A NULL Value is stored as an empty string.
                    entFCCIDs.IDBlob = oVal is DBNull ? String.Empty : Convert.ToString(oVal);

                    buffer = entFCCIDs.Serialize();

                    this.view.Write(buffer, 0, 52);

                    results.recordsAffected++;
                }

                rs.Close();

                return results;
            }
        }       
    }
}
