using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the spool ID, spool weight, low-wire warning level and pounds left of one bank's wire
    /// spool, from the WeldWireInfo record the caller wrote into the view.
    /// </summary>
    public class SetWeldWireInfo : Command
    {
        private const string UPDATE_SQL = "UPDATE " +
"    WireSpoolData " +
"SET " +
"    SpoolID = @spoolID, " +
"    SpoolWeight = @spoolWeight, " +
"    WireLowWarningLevelPounds = @warningLevel, " +
"    PoundsRemaining = @poundsLeft " +
"WHERE " +
"    (BankNumber = @bankNumber)";

        public SetWeldWireInfo(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>
        /// The bank number travels in the record, so the view name follows the 4-byte header.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            MemoryMappedFile map;
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            byte[] data = new byte[WeldWireInfo.Length];
            map.Read(data, 0, data.Length);
            WeldWireInfo info = WeldWireInfo.Deserialize(data);

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@spoolID", (int)info.SpoolID);
                cmd.Parameters.AddWithValue("@spoolWeight", (int)info.SpoolWeight);
                cmd.Parameters.AddWithValue("@warningLevel", (int)info.WarningLevel);
                cmd.Parameters.AddWithValue("@poundsLeft", (int)info.PoundsLeft);
                cmd.Parameters.AddWithValue("@bankNumber", (int)info.BankNumber);
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
