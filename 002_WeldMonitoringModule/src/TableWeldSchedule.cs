namespace WeldMonitoringModule
{
    /// <summary>
    /// The first schedule of each weld, one row of tblWeldSchedule per part ID and weld ID, with
    /// the fields of WeldSchedule as columns.
    /// </summary>
    public class TableWeldSchedule
    {
        private static readonly string[] sKeys = { "usPartID", "usWeldID" };

        public ushort usPartID;
        public ushort usWeldID;
        private WeldSchedule objSchedule = new WeldSchedule();

        /// <summary>
        /// A schedule with WeldSchedule's default limits.
        /// </summary>
        public void InitWeldScheduleTableToDefaults()
        {
            objSchedule = new WeldSchedule();
            objSchedule.InitToDefaults();
            usPartID = 0;
            usWeldID = 0;
        }

        /// <summary>
        /// Stores this schedule under usPartID and usWeldID.
        /// </summary>
        public void WriteTableWeldSchedule()
        {
            TableRecord.Write("tblWeldSchedule", sKeys, new object[] { usPartID, usWeldID }, objSchedule);
        }

        /// <summary>
        /// A copy of this schedule's settings, which the caller takes in place of objTarget.
        /// </summary>
        public WeldSchedule CopyTableWeldScheduleSettingsToWeldSchedule(WeldSchedule objTarget)
        {
            return (WeldSchedule)objSchedule.Clone();
        }

        /// <summary>
        /// Stores a weld's first schedule the PC client downloaded.
        /// </summary>
        public void WriteWeldScheduleDownloadToDatabase(WeldSchedule objSource, ushort usTempPartID, ushort usTempWeldID)
        {
            TableRecord.Write("tblWeldSchedule", sKeys, new object[] { usTempPartID, usTempWeldID }, objSource);
        }
    }
}
