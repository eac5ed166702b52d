/*
 * Finds the weld configuration and combo number stored for one weld number, which is read as an
 * Int32 from the request at offset 4. Each matching WeldList row becomes a WeldListFileCopyInfo
 * record, serialized and written to the view that ViewManager returns for the request's view name.
 * The record's WeldFileNumber is not set here, so it stays 0. The count and view number go back in
 * the ProcessResult.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldListFileCopyInfo : Command
    {
        public GetWeldListFileCopyInfo(Message msg)
            : base(msg.MessageBytes)
        {

        }

        private const Int32 WELD_NUMBER_OFFSET = 4;

        private const String SQL =
           @"SELECT     WeldConfigID, WeldComboNum FROM       WeldList WHERE      (Weld_Number = @weldNumber)";

        public override Int32 GetViewNameOffset()
        {
            // The Int32 weld number fills bytes 4-7, so the parameters end at 8.
            return 8;
        }

        private Int32 Weld_Number
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetWeldListFileCopyInfo.WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@weldNumber", this.Weld_Number);

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before reading, so a weld number with no rows still
                    // returns a view number and a count of 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {

                        Entities.WeldListFileCopyInfo weldFileCopyInfo;
                        Object oVal;
                        byte[] buffer;

                        weldFileCopyInfo = new Entities.WeldListFileCopyInfo();

                        oVal = rs["WeldConfigID"];
                        // NULL maps to 0, and values outside the Int16 range throw
                        // OverflowException.
                        weldFileCopyInfo.WeldConfigID = oVal is DBNull ? (Int16)0 : Convert.ToInt16(oVal);

                        oVal = rs["WeldComboNum"];
                        weldFileCopyInfo.WeldComboNum = oVal is DBNull ? (Int16)0 : Convert.ToInt16(oVal);

                        buffer = weldFileCopyInfo.Serialize();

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
