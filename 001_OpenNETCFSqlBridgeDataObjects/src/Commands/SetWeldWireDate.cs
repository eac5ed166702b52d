using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Stores the wire used, the pounds left and the new-spool date of one bank's wire spool, from
    /// the WeldWireDate record the caller wrote into the view.
    /// </summary>
    public class SetWeldWireDate : Command
    {
        private const string UPDATE_SQL = "UPDATE " +
"    WireSpoolData " +
"SET " +
"    PoundsUsed = @poundsUsed, " +
"    InchesUsed = @inchesUsed, " +
"    PoundsRemaining = @poundsLeft, " +
"    NewSpoolDate = @newSpoolDate " +
"WHERE " +
"    (BankNumber = @bankNumber)";

        public SetWeldWireDate(Message msg)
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

            byte[] data = new byte[WeldWireDate.Length];
            map.Read(data, 0, data.Length);
            WeldWireDate wire = WeldWireDate.Deserialize(data);

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@poundsUsed", (int)wire.PoundsUsed);
                cmd.Parameters.AddWithValue("@inchesUsed", (long)wire.InchesUsed);
                cmd.Parameters.AddWithValue("@poundsLeft", (int)wire.PoundsLeft);
                // The date is written as yyyy-MM-dd HH:mm:ss text, as SetSpoolData writes it.
                cmd.Parameters.AddWithValue("@newSpoolDate", wire.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@bankNumber", (int)wire.BankNumber);
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
