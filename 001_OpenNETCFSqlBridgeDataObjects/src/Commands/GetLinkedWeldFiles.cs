/*
 * Looks up every weld number in WeldList whose combo number matches the one carried in the request
 * message. Each match is written as a serialized record into a named memory-mapped view. The query
 * runs first, then the view is fetched by name, and rows are appended one after another, with
 * recordsAffected counting them.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetLinkedWeldFiles : Command
    {
        /// <summary>
        /// The combo number is a 32-bit value at bytes 4 to 7, so the view name starts right after
        /// it at byte 8.
        /// </summary>
        private const int WELD_COMBO_NUMBER_OFFSET = 4;

        private const string SQL = @"SELECT        Weld_Number
FROM          WeldList
WHERE        (WeldComboNum = {0})";

        public GetLinkedWeldFiles(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private Int32 WeldComboNumber
        {
            get
            { return BitConverter.ToInt32(this.MessageBytes, WELD_COMBO_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand qryCmd =
                    new SqlCeCommand(
                    String.Format(SQL, this.WeldComboNumber),
                    DataStore.Connection))
            using (SqlCeResultSet resultSet = qryCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // Get view
                MemoryMappedFile mappedFile;
                result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

                // Foreach record insert into view
                object value;
                while (resultSet.Read())
                {
                    LinkedWeldFiles linked = new LinkedWeldFiles();

                    value = resultSet["Weld_Number"];
                    // A null Weld_Number is written as 0. A stored value outside -32768 to 32767
                    // makes Convert.ToInt16 throw an OverflowException, which ends the command
                    // with earlier records already in the view.
                    linked.WeldNumber = (Int16)(value is DBNull ? 0 :
                        Convert.ToInt16(value));
                                      
                    byte[] buffer = linked.Serialize();
                    mappedFile.Write(buffer, 0, buffer.Length);
                    mappedFile.Flush();

                    result.recordsAffected++;
                }

                // Close result set
                resultSet.Close();
            }

            return result;
        }        
    }
}
