/*
 * Updates the Value of an InsightCoreSettings row, matched by Key, from a 206-byte record read out
 * of the memory-mapped view named in the message. Process opens the view and reads one record in
 * the layout that InsightCoreSettings.Serialize writes. It then deserializes that record and runs
 * a parameterized UPDATE.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetInsightCoreSettings : Command
    {
        private const string UPDATE_SQL = "UPDATE InsightCoreSettings "
                                        + "SET    Value = @Value "
                                        + "WHERE  [Key] = @Key ";


        public SetInsightCoreSettings(Message msg) : base(msg.MessageBytes) { }


        public override int GetViewNameOffset()
        {
            // The view name starts after a four-byte Int32 index.
            return 4;
        }

        private int Index
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, 0);

            }

        }




        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            MemoryMappedFile mmFile;
            result.viewNumber = ViewManager.GetView(ViewName, out mmFile);

            byte[] data = new byte[206];

            mmFile.Read(data, 0, data.Length);

            InsightCoreSettings insightCoreInfo = InsightCoreSettings.Deserialize(data);

            string sql = string.Empty;                        
            sql = UPDATE_SQL;


            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // Deserialize yields fixed 100-character strings padded with NUL, so trailing NULs
                // are trimmed before matching; for example, "Mode" in the slot comes back as
                // "Mode" plus 96 NULs.
                cmd.Parameters.AddWithValue("@Key", insightCoreInfo.Key.TrimEnd('\0'));
                cmd.Parameters.AddWithValue("@Value", insightCoreInfo.Value.TrimEnd('\0'));

                // The count is zero when no row has the given Key, because UPDATE does not insert
                // rows.
                result.recordsAffected = cmd.ExecuteNonQuery();
                
            }

            

            return result;
        }
    }
}
