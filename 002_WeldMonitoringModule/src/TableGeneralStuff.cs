namespace WeldMonitoringModule
{
    /// <summary>
    /// Settings kept beside the general settings (GlobalVariables.objActiveGeneralStuffTable):
    /// the job ID, one row of tblGeneralStuff, written by TableGeneral.WriteGeneralTable.
    /// </summary>
    public class TableGeneralStuff
    {
        private static readonly string[] sNoKeys = new string[0];

        public ushort JobID;

        /// <summary>
        /// Loads the stored job ID; false when none is stored yet.
        /// </summary>
        public bool ReadGeneralStuffTable()
        {
            return TableRecord.Read("tblGeneralStuff", sNoKeys, new object[0], this);
        }
    }
}
