/*
 * Answers a request for a process program's adaptive mode. It reads a two-byte combo number from
 * the request bytes and queries ProcessProgram for the matching row. Each result is written as a
 * serialized AdaptiveMode record into the view that ViewManager returns for the request's view
 * name. The view number and the count of written records come back in a ProcessResult.
 */
using System;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetAdaptiveMode : Command
    {
        public GetAdaptiveMode(Message msg)
            : base(msg.MessageBytes)
        {
        }

        private const Int32 c_comboNumberOffset = 4;

        public override Int32 GetViewNameOffset()
        {
            // The Int16 combo number fills bytes 4-5, so 4 + 2 = 6 is the first byte after this
            // command's parameters.
            return 4 + 2;
        }

        private short ComboNumber
        {
            get { return BitConverter.ToInt16(this.MessageBytes, c_comboNumberOffset); }
        }
        private const String SQL = @"SELECT     Process, [Adaptive Mode] FROM       ProcessProgram WHERE     ([Process Program ID] = @comboNumber)";

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@comboNumber", this.ComboNumber);

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before the loop, so a query with no rows still returns a
                    // view number, with recordsAffected left at 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {

                        Entities.AdaptiveMode adaptiveMode;
                        Object oVal;
                        byte[] buffer;

                        adaptiveMode = new Entities.AdaptiveMode();
                        adaptiveMode.ComboIDent = ComboNumber;

                        oVal = rs["Adaptive Mode"];
                        // NULL columns become 0; Convert.ToUInt16 throws OverflowException for
                        // values outside 0-65535, such as -1 or 70000.
                        adaptiveMode.AdaptiveModeID = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        oVal = rs["Process"];
                        adaptiveMode.ProcessID = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        buffer = adaptiveMode.Serialize();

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
