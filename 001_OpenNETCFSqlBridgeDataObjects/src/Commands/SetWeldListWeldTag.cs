using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the weld tag read from the view (a WeldListWeldTag record) on the weld named in the
    /// request.
    /// </summary>
    public class SetWeldListWeldTag : Command
    {
        /// <summary>
        /// The weld number is an Int16 at byte 4, so the view name starts at 6.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        private const string UPDATE_SQL = @"UPDATE   WeldList
SET      WeldTAG = @WeldTag
WHERE    (Weld_Number = @weldNumber)";

        public SetWeldListWeldTag(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return WELD_NUMBER_OFFSET + 2;
        }

        private short WeldNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile f;
            result.viewNumber = ViewManager.GetView(ViewName, out f);

            byte[] serializedData = new byte[WeldListWeldTag.Length];
            f.Read(serializedData, 0, serializedData.Length);

            WeldListWeldTag row = WeldListWeldTag.Deserialize(serializedData);

            result.newId = WeldNumber;
            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                // The tag comes from a fixed-width field, so its padding NULs are trimmed.
                cmd.Parameters.AddWithValue("@WeldTag", row.WeldTag.Trim('\0'));
                cmd.Parameters.AddWithValue("@weldNumber", (int)WeldNumber);
                result.recordsAffected = cmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
