/*
 * Names the PC client's message identifiers for ProcessARClientMessage, each a const byte taken
 * from a PCtNode_* constant of GlobalVariables, so one identifier never has two values. As
 * constants they can be switch case labels and are fixed at compile time. Each source must be a
 * compile-time constant from 0 to 255, or this class does not compile.
 */
namespace WeldMonitoringModule
{
    /// <summary>
    /// Message identifiers of the PC client's frames, as ProcessARClientMessage names them. Each
    /// one is the PCtNode_* identifier of GlobalVariables for the same message.
    /// </summary>
    public static class ARCLIENT_CMIID
    {
        /// <summary>
        /// Index of the first data byte of a new style frame, after the header, product ID and
        /// message ID.
        /// </summary>
        public const int DATA_BLOCK = 7;

        // Old style frames
        public const byte WELD_CNTRL_B = GlobalVariables.PCtNode_StatusRequestID;
        /// <summary>
        /// The old style alive report takes the identifier that GlobalVariables marks _OLD.
        /// </summary>
        public const byte WELD_AVAIL_B = GlobalVariables.PCtNode_AliveRptID_OLD;
        public const byte GENERIC_ASSET_CONFIG_UP = GlobalVariables.PCtNode_DeviceConfigurationID;
        public const byte REQUEST_FOR_OPC_UPLOAD = GlobalVariables.PCtNode_OPC_ConfigRequestID;

        // New style frames
        public const byte ACTIVE_PART_GENERAL_CONFIG_UP = GlobalVariables.PCtNode_PartConfigDownloadID;
        /// <summary>
        /// The value, not the name, decides the match: part start uses the part clamp simulate
        /// identifier, and several names below differ from their sources the same way.
        /// </summary>
        public const byte PARTSTART_EVENT = GlobalVariables.PCtNode_PartClampSimulateID;
        public const byte SELECTED_PART_EVENT = GlobalVariables.PCtNode_SetPartID;
        public const byte SELECTED_WELD_EVENT = GlobalVariables.PCtNode_SetWeldInfoID;
        public const byte UPLOAD_WELD_IGNORE_MODE = GlobalVariables.PCtNode_IgnoreWeldID;
        public const byte SIMWELD_SET_CONFIG_EVENT = GlobalVariables.PCtNode_SensorRptConfigID;
        public const byte WELD_CONFIG_REDUCED_DOWN = GlobalVariables.PCtNode_WeldConfigReducedDownloadID;
        public const byte PART_TRACKING_UP = GlobalVariables.PCtNode_PartConfigGeneralRequestID;
        public const byte ACTIVE_PART_CONFIG_UP = GlobalVariables.PCtNode_PartConfigRequestID;
        public const byte SELECTED_PART_CONFIG_UP = GlobalVariables.PCtNode_UploadCompletePartID;
        public const byte WELD_CONFIG_REQUEST = GlobalVariables.PCtNode_WeldConfigRequestID;
        public const byte GENERAL_CONFIG_UP = GlobalVariables.PCtNode_GeneralConfigRequestID;
        public const byte WLDCLASS_CONFIG_DOWN = GlobalVariables.PCtNode_WeldClassDownloadID;
        public const byte SET_TIME_EVENT = GlobalVariables.PCtNode_SetTimeID;
        public const byte PART_LIST_REQUEST = GlobalVariables.PCtNode_RequestListofPartsID;
        /// <summary>
        /// PART_DELETE and PART_DELETE_ALL carry the deleted-parts report and clear-historical-data
        /// identifiers; renaming either side changes no value sent in a frame.
        /// </summary>
        public const byte PART_DELETE = GlobalVariables.PCtNode_ReportListofDeletedPartsID;
        public const byte PART_DELETE_ALL = GlobalVariables.PCtNode_ClearHistoricalDataID;
        public const byte CLEAR_ALARM = GlobalVariables.PCtNode_AlarmResetID;
        public const byte SEND_CAPABILITY_KEY = GlobalVariables.PCtNode_DownloadCapabilityKeyID;
        public const byte SEND_DEVICE_NAME = GlobalVariables.PCtNode_SetDeviceNameID;
        public const byte CONFIDENCE_REQUEST = GlobalVariables.PCtNode_CenterpointWeldConfidenceID;
        public const byte LOGINOUT = GlobalVariables.PCtNode_LoggedInOutEventID;
        /// <summary>
        /// Two of these names with the same value could not both be case labels of one switch; the
        /// compiler would reject them.
        /// </summary>
        public const byte REPORT_CP_VERSION = GlobalVariables.PCtNode_CPVersionID;
    }
}
