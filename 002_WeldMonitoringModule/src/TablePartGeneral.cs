namespace WeldMonitoringModule
{
    /// <summary>
    /// The part tracking general settings (GlobalVariables.objActivePartGeneralTable), one row of
    /// tblPartGeneral.
    /// </summary>
    public class TablePartGeneral
    {
        private static readonly string[] sNoKeys = new string[0];

        public byte bARCAgentPartTrackingEnable;
        public byte bAdvancedPartTrackingSettings;
        public byte bAutoResetPartNumberEnable;
        public byte bAutoResetPartNumberSelection;
        public byte bFalseArcStartEnable;
        public byte bFalseArcStartValue;
        public byte bGeneralOptions;
        public byte bPTFaultHandling;
        public byte bPTFaultReportingDurFaults;
        public byte bPTFaultReportingExtraWelds;
        public byte bPTFaultReportingMissingWelds;
        public byte bPTFaultReportingNGAFaults;
        public byte bPTFaultReportingSAFaults;
        public byte bPTFaultReportingSPFaults;
        public byte bPartFaultRequiredEnable;
        public byte bPartFaultResetSource;
        public byte bPartStartSelect;

        /// <summary>
        /// Loads the stored settings; false when none are stored yet.
        /// </summary>
        public bool ReadTablePartGeneral()
        {
            return TableRecord.Read("tblPartGeneral", sNoKeys, new object[0], this);
        }

        /// <summary>
        /// Stores the settings the PC client downloaded.
        /// </summary>
        public void UpdateTablePartGeneral()
        {
            TableRecord.Write("tblPartGeneral", sNoKeys, new object[0], this);
        }
    }
}
