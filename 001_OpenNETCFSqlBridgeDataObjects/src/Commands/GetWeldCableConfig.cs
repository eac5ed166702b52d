/*
 * Reads the weld cable configuration rows for a bank number carried in the message. Each row is
 * written as a serialized WeldCableConfig into a named memory-mapped view. Every record is tagged
 * with the requested bank number, because the query returns only cable and torch values. Records
 * are appended back to back, and recordsAffected gives their count.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldCableConfig : Command
    {
        /// <summary>
        /// The bank number is 16 bits at bytes 4 and 5, so the view name begins at byte 6.
        /// </summary>
        private const int c_bankConfigOffset = 4;

        private const string SQL = @"SELECT     WeldCableConfig.TorchResistance, WeldCableConfig.StudOrSenseLead,
            WeldCableConfig.PositiveLength, WeldCableConfig.PositiveSize, WeldCableConfig.NegativeLength,
            WeldCableConfig.NegativeSize, WeldCableConfig.SecondaryResistance, WeldCableConfig.TorchID
FROM       WeldCableConfig
WHERE      (WeldCableConfig.BankNumber = {0})";

        public GetWeldCableConfig(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// The bank number is read from the message on each access. It is signed, so bytes 0xFF
        /// 0xFF ask for bank -1.
        /// </summary>
        private Int16 BankConfigID
        {
            get
            { return BitConverter.ToInt16(this.MessageBytes, c_bankConfigOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand qryCmd =
                    new SqlCeCommand(
                    String.Format(SQL, BankConfigID),
                    DataStore.Connection))
            using (SqlCeResultSet resultSet = qryCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // Get view
                MemoryMappedFile mappedFile;
                // The view is fetched after the query runs, so a bank with no rows still yields a
                // view number, with zero records.
                result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

                // Foreach record insert into view
                object value;
                while (resultSet.Read())
                {
                    WeldCableConfig config = new WeldCableConfig();

                    // The bank number is copied from the request into each record, because the
                    // query does not select it.
                    config.BankConfIDent = BankConfigID;

                    value = resultSet["TorchID"];
                    // Each field follows the same rule: null becomes 0. A negative value or one
                    // above 65535 makes Convert.ToUInt16 throw, which stops the loop with earlier
                    // records already in the view.
                    config.TorchID = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["TorchResistance"];
                    config.TorchResistance = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["StudOrSenseLead"];
                    config.StudOrSense = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["PositiveLength"];
                    config.PositiveLength = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["PositiveSize"];
                    config.PositiveSize = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["NegativeLength"];
                    config.NegativeLength = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["NegativeSize"];
                    config.NegativeSize = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));

                    value = resultSet["SecondaryResistance"];
                    config.SecondaryResistance = (UInt16)(value is DBNull ? 0 :
                        Convert.ToUInt16(value));
 
                    byte[] buffer = config.Serialize();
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
