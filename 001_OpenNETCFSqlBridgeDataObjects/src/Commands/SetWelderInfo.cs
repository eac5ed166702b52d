using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the welder's asset number and physical location from the WelderInfo record in the
    /// view. The update has no WHERE clause: WelderInfo holds one row.
    /// </summary>
    public class SetWelderInfo : Command
    {
        const string UPDATE_SQL = @"UPDATE    WelderInfo SET       AssetNumber = @assetNumber, PhysicalLocation = @physicalLocation";

        public SetWelderInfo(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // The message carries no fields before the view name, so it starts at byte 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            byte[] data = new byte[WelderInfo.Length];
            file.Read(data, 0, data.Length);
            WelderInfo info = WelderInfo.Deserialize(data);

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                // The fields are read at their full width, so their NUL padding is trimmed off
                // before storage.
                cmd.Parameters.AddWithValue("@assetNumber", info.AssetNumber.Trim(new char[] { '\0' }));
                cmd.Parameters.AddWithValue("@physicalLocation", info.PhysicalLocation.Trim(new char[] { '\0' }));
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
