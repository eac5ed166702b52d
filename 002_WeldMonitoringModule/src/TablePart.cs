using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects;

namespace WeldMonitoringModule
{
    /// <summary>
    /// The parts, one row of tblPart per part ID, with the fields of PartClass as columns.
    /// </summary>
    public class TablePart
    {
        private static readonly string[] sKeys = { "usPartID" };

        public ushort usPartID;
        public ushort usNumberOfWelds;
        private PartClass objPart = new PartClass();

        /// <summary>
        /// A part with no welds and the default settings, an empty name and bar code.
        /// </summary>
        public void InitPartTableToDefaults()
        {
            objPart = new PartClass();
            objPart.sPartName.Append(GlobalVariables.emptystring);
            objPart.sPartBarCode.Append(GlobalVariables.emptystring);
            usPartID = 0;
            usNumberOfWelds = 0;
        }

        /// <summary>
        /// Stores this part under usPartID.
        /// </summary>
        public void WriteTablePart()
        {
            objPart.usPartID = usPartID;
            objPart.usNumberOfWelds = usNumberOfWelds;
            TableRecord.Write("tblPart", sKeys, new object[] { usPartID }, objPart);
        }

        /// <summary>
        /// Gives objTarget this part's ID, weld count, name, bar code and settings.
        /// </summary>
        public PartClass CopyTablePartSettingsToPartClass(PartClass objTarget)
        {
            objTarget.usPartID = usPartID;
            objTarget.usNumberOfWelds = usNumberOfWelds;
            objTarget.sPartName.Length = 0;
            objTarget.sPartName.Append(objPart.sPartName.ToString());
            objTarget.sPartBarCode.Length = 0;
            objTarget.sPartBarCode.Append(objPart.sPartBarCode.ToString());
            objTarget.bMode = objPart.bMode;
            objTarget.bAlarmEnable = objPart.bAlarmEnable;
            objTarget.fOEEIdealCycleTime = objPart.fOEEIdealCycleTime;
            objTarget.fClampTimeUpperLimit = objPart.fClampTimeUpperLimit;
            objTarget.fClampTimeLowerLimit = objPart.fClampTimeLowerLimit;
            objTarget.fTotalArcTimeUpperLimit = objPart.fTotalArcTimeUpperLimit;
            objTarget.fTotalArcTimeLowerLimit = objPart.fTotalArcTimeLowerLimit;
            objTarget.fWireUsedUpperLimit = objPart.fWireUsedUpperLimit;
            objTarget.fWireUsedLowerLimit = objPart.fWireUsedLowerLimit;
            objTarget.fGasUsedUpperLimit = objPart.fGasUsedUpperLimit;
            objTarget.fGasUsedLowerLimit = objPart.fGasUsedLowerLimit;
            objTarget.usPartAccessLevel = objPart.usPartAccessLevel;
            return objTarget;
        }

        /// <summary>
        /// Stores a part the PC client or the panel changed, under its own ID. In operational
        /// mode 1 the module holds one part, and a download may give it another ID: the stored
        /// part, its welds and their schedules move to that ID first.
        /// </summary>
        public void WritePartConfigDownloadMessageToDatabase(PartClass objSource)
        {
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)
            {
                foreach (string sTable in new string[] { "tblPart", "tblWeld", "tblWeldSchedule" })
                {
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE [" + sTable + "] SET [usPartID] = @part", DataStore.Connection))
                    {
                        cmd.Parameters.AddWithValue("@part", objSource.usPartID);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            TableRecord.Write("tblPart", sKeys, new object[] { objSource.usPartID }, objSource);
        }

        /// <summary>
        /// Sets the stored weld count of one part.
        /// </summary>
        public void UpdateTablePart(ushort usWelds, ushort usTempPartID)
        {
            using (SqlCeCommand cmd = new SqlCeCommand("UPDATE [tblPart] SET [usNumberOfWelds] = @welds WHERE [usPartID] = @part", DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@welds", usWelds);
                cmd.Parameters.AddWithValue("@part", usTempPartID);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one part with its welds and their schedules, so that a part downloaded again
        /// under the same ID starts with no welds, as it does in lActivePartList.
        /// </summary>
        public void DeleteSpecificPartFromTblPart(ushort usTempPartID)
        {
            TableRecord.Delete("tblPart", sKeys, new object[] { usTempPartID });
            TableRecord.Delete("tblWeld", sKeys, new object[] { usTempPartID });
            TableRecord.Delete("tblWeldSchedule", sKeys, new object[] { usTempPartID });
        }

        /// <summary>
        /// Deletes every part with its welds and their schedules.
        /// </summary>
        public void DeleteAllFromTblPart()
        {
            TableRecord.Delete("tblPart", new string[0], new object[0]);
            TableRecord.Delete("tblWeld", new string[0], new object[0]);
            TableRecord.Delete("tblWeldSchedule", new string[0], new object[0]);
        }
    }
}
