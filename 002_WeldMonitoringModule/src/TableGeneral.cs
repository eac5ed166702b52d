/*
 * Holds one row of general settings as public fields whose names match the columns of tblGeneral,
 * and loads or stores that row through TableRecord, which pairs columns with fields by name. The
 * table has no key, so every read and write covers the table as a whole. WriteGeneralTable also
 * saves the shared job-ID object in the same call.
 */
namespace WeldMonitoringModule
{
    /// <summary>
    /// The general settings (GlobalVariables.objActiveGeneralTable), one row of tblGeneral.
    /// </summary>
    public class TableGeneral
    {
        /// <summary>
        /// With no keys, TableRecord builds no WHERE clause: a read takes the first row returned,
        /// and a write updates every row, inserting one only when the table is empty.
        /// </summary>
        private static readonly string[] sNoKeys = new string[0];

        public byte bAdvanceSettings;
        public byte bAdvanceSettings2;
        public byte bCurrentSensorScale;
        public byte bGasType;
        public byte bGlobalDisableAnalysis;
        public byte bNonPTFaulRptAFC;
        public byte bNonPTFaulRptNGA;
        public byte bNonPTFaultHandling;
        public byte bNonPTFaultRptDuration;
        public byte bNonPTFaultRptSA;
        public byte bNonPTFaultRptSP;
        public byte bNthRate;
        public byte bOperationalMode;
        public byte bPartFaultTorchControl;
        public byte bS1_EndHr;
        public byte bS1_EndMin;
        public byte bS1_StartHr;
        public byte bS1_StartMin;
        public byte bS2_EndHr;
        public byte bS2_EndMin;
        public byte bS2_StartHr;
        public byte bS2_StartMin;
        public byte bS3_EndHr;
        public byte bS3_EndMin;
        public byte bS3_StartHr;
        public byte bS3_StartMin;
        public byte bSampleRate;
        public byte bSensorEnable;
        public byte bShiftEnable;
        public byte bStartOfDayHr;
        public byte bStartOfDayMin;
        public byte bWeldFalutResetSource;
        public byte bWeldFaultResetRequired;
        public byte bWeldFaultTorchControl;
        public byte bWeldNumberResetEnable;
        public byte bWeldNumberResetOptions;
        public byte bWeldReportOptions;
        public byte bWeldStartSelect;
        public float fWeldStartCurrentLevel;
        /// <summary>
        /// Both name arrays are fixed at 20 chars. A read fills them in place, padding a shorter
        /// stored name with spaces and cutting a longer one at 20. A write stores all 20 chars,
        /// padding included.
        /// </summary>
        public char[] sAssetName = new string(' ', 20).ToCharArray();
        public char[] sNodeName = new string(' ', 20).ToCharArray();
        public ushort usPostAcquireTime;
        public ushort usPreAcquireTime;
        public ushort usWeldEndInNumberOfSamples;

        /// <summary>
        /// Loads the stored settings; false when none are stored yet.
        /// </summary>
        public bool ReadGeneralTable()
        {
            return TableRecord.Read("tblGeneral", sNoKeys, new object[0], this);
        }

        /// <summary>
        /// Stores the settings the PC client downloaded.
        /// </summary>
        public void UpdateGeneralTable()
        {
            TableRecord.Write("tblGeneral", sNoKeys, new object[0], this);
        }

        /// <summary>
        /// Stores the settings after the device name changed.
        /// </summary>
        public void UpdateGeneralTableDeviceName()
        {
            // This is the same write as UpdateGeneralTable: every field that has a matching column
            // is stored, not only the names.
            TableRecord.Write("tblGeneral", sNoKeys, new object[0], this);
        }

        /// <summary>
        /// Stores the settings together with the job ID of objActiveGeneralStuffTable.
        /// </summary>
        public void WriteGeneralTable()
        {
            TableRecord.Write("tblGeneral", sNoKeys, new object[0], this);
            // This writes the global GeneralStuff object, not a field of this one, so that object
            // must exist before this call.
            TableRecord.Write("tblGeneralStuff", sNoKeys, new object[0], GlobalVariables.objActiveGeneralStuffTable);
        }
    }
}
