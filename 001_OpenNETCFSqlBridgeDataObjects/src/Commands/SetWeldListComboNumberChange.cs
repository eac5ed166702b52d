/*
 * Copies a combo number onto one weld's row in the WeldList table, taking both numbers from a
 * record that the caller wrote into a named view. Process gets the view by name, reads exactly
 * WeldListComboNumberChange.Length bytes from it and deserializes them. It then runs one
 * parameterized UPDATE on the shared DataStore connection. The ProcessResult carries the view
 * number, the weld number and the count of updated rows.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Points one weld at another bank combo: both numbers come from the 4-byte
    /// WeldListComboNumberChange record in the view.
    /// </summary>
    public class SetWeldListComboNumberChange : Command
    {
        private const string UPDATE_SQL = "UPDATE    WeldList " +
                                          "SET       WeldComboNum = @comboNumber " +
                                          "WHERE     (Weld_Number = @weldNumber)";

        public SetWeldListComboNumberChange(Message msg)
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

            byte[] data = new byte[WeldListComboNumberChange.Length];
            vw.Read(data, 0, data.Length);

            WeldListComboNumberChange change = WeldListComboNumberChange.Deserialize(data);

            // newId reports the weld that was targeted, not a new row key.
            result.newId = change.WeldNumberID;
            using (SqlCeCommand command = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@comboNumber", (int)change.ComboNumberID);
                command.Parameters.AddWithValue("@weldNumber", (int)change.WeldNumberID);
                // If no WeldList row has this weld number, nothing changes and recordsAffected is
                // 0.
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
