using System.Text;

namespace WeldMonitoringModule
{
    /// <summary>
    /// The welds of the parts, one row of tblWeld per part ID and weld ID, with the fields of Weld
    /// as columns.
    /// </summary>
    public class TableWeld
    {
        private static readonly string[] sKeys = { "usPartID", "usWeldID" };

        public ushort usPartID;
        public ushort usWeldID;
        public ushort usWeldNumber;
        public StringBuilder sWeldLabel = new StringBuilder(GlobalVariables.WELD_STRING_LENGTH);
        private Weld objWeld = new Weld();

        /// <summary>
        /// A weld with Weld's default settings and an empty label.
        /// </summary>
        public void InitWeldTableToDefaults()
        {
            objWeld = new Weld();
            objWeld.InitToDefaults();
            usPartID = 0;
            usWeldID = objWeld.usWeldID;
            usWeldNumber = objWeld.usWeldNumber;
            sWeldLabel.Length = 0;
            sWeldLabel.Append(GlobalVariables.emptystring);
        }

        /// <summary>
        /// Stores this weld under usPartID and usWeldID.
        /// </summary>
        public void WriteTableWeld()
        {
            CopyTableWeldSettingsToWeld(objWeld);
            TableRecord.Write("tblWeld", sKeys, new object[] { usPartID, usWeldID }, objWeld);
        }

        /// <summary>
        /// Gives objTarget this weld's ID, number, label (its name) and settings.
        /// </summary>
        public Weld CopyTableWeldSettingsToWeld(Weld objTarget)
        {
            objTarget.usWeldID = usWeldID;
            objTarget.usWeldNumber = usWeldNumber;
            objTarget.bGeneralWeldOptions = objWeld.bGeneralWeldOptions;
            objTarget.bWeldResetEnable = objWeld.bWeldResetEnable;
            objTarget.bTestEnable = objWeld.bTestEnable;
            objTarget.fDurationUpperLimit = objWeld.fDurationUpperLimit;
            objTarget.fDurationLowerLimit = objWeld.fDurationLowerLimit;
            objTarget.fDepositionUpperLimit = objWeld.fDepositionUpperLimit;
            objTarget.fDepositionLowerLimit = objWeld.fDepositionLowerLimit;
            objTarget.bWeldClassID = objWeld.bWeldClassID;
            objTarget.bWeldFileNumber = objWeld.bWeldFileNumber;
            string sLabel = sWeldLabel.ToString();
            objTarget.sWeldName.Length = 0;
            objTarget.sWeldName.Append(sLabel);
            return objTarget;
        }

        /// <summary>
        /// Stores a weld the PC client downloaded, under the part ID and the weld's own ID.
        /// </summary>
        public void WriteWeldConfigDownloadToDatabase(Weld objSource, ushort usTempPartID)
        {
            TableRecord.Write("tblWeld", sKeys, new object[] { usTempPartID, objSource.usWeldID }, objSource);
        }
    }
}
