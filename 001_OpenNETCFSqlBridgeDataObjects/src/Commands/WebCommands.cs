/*
 * Two commands that query a SQL Server CE database, turn each returned row into a fixed-layout
 * entity, serialize it and write the bytes into a memory-mapped file view that ViewManager.GetView
 * opens for ViewName. Each Process returns a ProcessResult holding that view's number and the
 * count of rows written. GetWebSpoolData limits its query to a bank number read from the incoming
 * message bytes, while GetAutoCalDoneLog selects log rows of a single fixed type. NULL columns
 * become zero or a default SystemTime instead of failing the conversion.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWebSpoolData : Command
    {
        /// <summary>
        /// BankID reads the two bytes at offsets 4 and 5 of the message, so the message must hold
        /// at least 6 bytes; GetViewNameOffset returns 6, the position just past them.
        /// </summary>
        private const int c_bankOffset = 4;

        /// <summary>
        /// String.Format fills {0} with the short BankID, so only digits and a minus sign can enter
        /// the text; for example, bank 3 gives WHERE (BankNumber = 3).
        /// </summary>
        private const string SQL =
            "SELECT     SpoolID, BankNumber, SpoolWeight, PoundsUsed, PoundsRemaining, NewSpoolDate, " +
            "           WireLowWarningLevelPounds " +
            "FROM       WireSpoolData " +
            "WHERE      (BankNumber = {0})";
        public GetWebSpoolData(Message msg) : base(msg.MessageBytes)
        {

        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private short BankID
        {
            get
            {
                // BitConverter uses the device's byte order; on a little-endian device the bytes
                // 0x03 0x00 at offsets 4-5 give 3.
                return BitConverter.ToInt16(MessageBytes, c_bankOffset);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, BankID), DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    MemoryMappedFile file;
                    object o;

                    // The view is obtained once before the loop, and each row's bytes are written
                    // to it in the order the query returns the rows.
                    res.viewNumber = ViewManager.GetView(ViewName, out file);
                    while (rs.Read())
                    {
                        WebSpoolData spool = new WebSpoolData();
                        // This value from the message is replaced by the BankNumber column below;
                        // the WHERE clause makes the two equal unless that column is NULL, which
                        // yields 0.
                        spool.BankID = BankID;

                        // convert SpoolID
                        o = rs["SpoolID"];
                        spool.SpoolID = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        // convert BankNumber
                        o = rs["BankNumber"];
                        spool.BankID = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        // convert SpoolWeight
                        o = rs["SpoolWeight"];
                        spool.SpoolWeight = (o is DBNull) ? (ushort)0 : Convert.ToUInt16(o);

                        // convert PoundsUsed
                        o = rs["PoundsUsed"];
                        spool.PoundsUsed = (o is DBNull) ? (ushort)0 : Convert.ToUInt16(o);

                        // convert PoundsRemaining
                        o = rs["PoundsRemaining"];
                        spool.PoundsRemaining = (o is DBNull) ? (ushort)0 : Convert.ToUInt16(o);

                        // convert WireLowWarningLevelPounds
                        o = rs["WireLowWarningLevelPounds"];
                        spool.WireLowWarningLevelPounds = (o is DBNull) ? (ushort)0 : Convert.ToUInt16(o);

                        // convert NewSpoolDate
                        o = rs["NewSpoolDate"];
                        // A NULL date becomes an empty SystemTime rather than failing on the
                        // DateTime cast.
                        spool.NewSpool = (o is DBNull) ? new SystemTime() : SystemTime.FromDateTime((DateTime)o);

                        byte[] data = spool.Serialize();
                        file.Write(data, 0, data.Length);
                        file.Flush();

                        // recordsAffected counts serialized rows, so an empty result still returns
                        // the view number, with a count of 0.
                        res.recordsAffected++;
                    }

                    rs.Close();
                }
            }

            return res;
        }
    }

    /// <summary>
    /// Reads every SystemChangeLog row whose log type equals 15, with no bank filter, and writes
    /// one record per row.
    /// </summary>
    class GetAutoCalDoneLog : Command
    {
        private const string SQL =
            "SELECT     [System Log Type], [TimeStamp], [Bank Number], [Weld File Number], [Sequence State] " +
            "FROM       SystemChangeLog " +
            "WHERE     ([System Log Type] = 15)";

        public GetAutoCalDoneLog(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    MemoryMappedFile file;
                    object o;

                    res.viewNumber = ViewManager.GetView(ViewName, out file);
                    while (rs.Read())
                    {
                        AutoCalDoneLog entry = new AutoCalDoneLog();

                        o = rs["TimeStamp"];
                        entry.TimeStamp = (o is DBNull) ? new SystemTime() : SystemTime.FromDateTime((DateTime)o);

                        o = rs["Bank Number"];
                        entry.BankNumber = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        o = rs["Weld File Number"];
                        entry.WeldFileNumber = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        o = rs["Sequence State"];
                        entry.SequenceState = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        o = rs["System Log Type"];
                        entry.SystemLogType = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

                        byte[] data = entry.Serialize();
                        // Only the first 24 bytes of each serialized entry are written, so each
                        // record takes 24 bytes in the view; unlike GetWebSpoolData, no Flush
                        // follows each write.
                        file.Write(data, 0, 24);

                        res.recordsAffected++;
                    }

                    rs.Close();
                }
            }

            return res;
        }
    }
}
