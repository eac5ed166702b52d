using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the welder's service date, a 16-byte SystemTime the client writes to the view. The
    /// update has no WHERE clause: WelderInfo holds one row.
    /// </summary>
    public class SetServiceDate : Command
    {
        const string UPDATE_SQL = @"UPDATE    WelderInfo SET       ServiceDate = @serviceDate";

        public SetServiceDate(Message msg) : base(msg.MessageBytes) { }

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

            byte[] data = new byte[SystemTime.Length];
            file.Read(data, 0, data.Length);
            SystemTime serviceDate = new SystemTime(data, 0);

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@serviceDate", serviceDate.ToDateTime());
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
