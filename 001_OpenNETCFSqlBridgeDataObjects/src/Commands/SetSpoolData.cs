/*
 * Updates one WireSpoolData row from a 34-byte SpoolData record read out of a memory-mapped view.
 * The row is matched on the UInt16 bank number at message offset 4 together with the record's
 * SpoolID. BankNumber is then set from the record's own BankID, so the two values can differ. The
 * result holds the view number and the count of rows changed.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetSpoolData : Command
    {
        #region SQL
        /// <summary>
        /// The placeholders are: {0} the message bank, {1} SpoolID, {2} the record's BankID, {3}
        /// weight, {4} inches used, {5} pounds used, {6} pounds remaining, {7} the spool date and
        /// {8} the low-warning level.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE " +
    "    WireSpoolData " +
"SET " +
"    SpoolID = {1}, " +
"    BankNumber = {2}, " +
"    SpoolWeight = {3}, " +
"    PoundsUsed = {5},  " +
"    InchesUsed = {4}, " +
"    PoundsRemaining = {6}, " +
"    NewSpoolDate = '{7}', " +
"    WireLowWarningLevelPounds = {8} " +
"WHERE " +
"    (BankNumber = {0} AND SpoolID = {1})";
        #endregion
        public SetSpoolData(Message msg)
            : base(msg.MessageBytes)
        { }

        const int c_bankOffset = 4;

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private UInt16 BankId
        {
            get { return BitConverter.ToUInt16(MessageBytes, c_bankOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();
            MemoryMappedFile map;
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            byte[] data = new byte[34];
            map.Read(data, 0, data.Length);

            SpoolData sd = SpoolData.Deserialize(data);
         
            string sqlString = string.Empty;

            // The new-spool date is converted to a DateTime and written as a quoted yyyy-MM-dd
            // HH:mm:ss literal in 24-hour time.
            sqlString = string.Format(UPDATE_SQL, this.BankId, sd.SpoolID, sd.BankID, sd.SpoolWeight, sd.InchesUsed, sd.PoundsUsed, sd.PoundsRemaining, sd.NewSpool.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"), sd.WireLowWarningLevelPounds);

            using (SqlCeCommand cmd = new SqlCeCommand(sqlString, DataStore.Connection))
            {
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }

            return pr;
        }
    }
}
