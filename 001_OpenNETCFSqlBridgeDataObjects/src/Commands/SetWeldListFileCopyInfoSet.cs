using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// The write side of GetWeldListFileCopyInfo: copies a weld configuration ID and combo number
    /// onto the weld file named in the same 6-byte WeldListFileCopyInfoSet record.
    /// </summary>
    public class SetWeldListFileCopyInfoSet : Command
    {
        private const string UPDATE_SQL = "UPDATE    WeldList " +
                                          "SET       WeldConfigID = @weldConfigID, WeldComboNum = @weldComboNum " +
                                          "WHERE     (Weld_Number = @weldNumber)";

        public SetWeldListFileCopyInfoSet(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The request carries no parameters before the view name.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile vw;
            result.viewNumber = ViewManager.GetView(ViewName, out vw);

            byte[] data = new byte[WeldListFileCopyInfoSet.Length];
            vw.Read(data, 0, data.Length);

            WeldListFileCopyInfoSet info = WeldListFileCopyInfoSet.Deserialize(data);

            result.newId = info.WeldFileNumber;
            using (SqlCeCommand command = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@weldConfigID", (int)info.WeldConfigID);
                command.Parameters.AddWithValue("@weldComboNum", (int)info.WeldComboNum);
                command.Parameters.AddWithValue("@weldNumber", (int)info.WeldFileNumber);
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
