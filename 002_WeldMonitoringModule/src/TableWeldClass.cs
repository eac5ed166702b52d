namespace WeldMonitoringModule
{
    /// <summary>
    /// The weld classes, one row of tblWeldClass per class ID, with the fields of WeldClass and of
    /// its schedule as columns.
    /// </summary>
    public class TableWeldClass
    {
        private static readonly string[] sKeys = { "bWeldClassID" };

        /// <summary>
        /// Stores a weld class the PC client downloaded, under its class ID.
        /// </summary>
        public void WriteWeldClassDownloadToDatabase(WeldClass objSource, byte bWeldClassID)
        {
            TableRecord.Write("tblWeldClass", sKeys, new object[] { bWeldClassID }, objSource, objSource.objWeldClassSchedule);
        }
    }
}
