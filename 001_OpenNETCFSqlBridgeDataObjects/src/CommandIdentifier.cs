/*
 * Gives each command a fixed integer code, grouped into numeric bands: 0 to 2 for the database
 * open, view release and close commands, 1000 upward for mostly Get-named requests, 2000 upward
 * for writes and 3000 upward for clears. Every member has an explicit value, so declaration order
 * does not matter and bands can leave gaps. The underlying type is the default int, so casting a
 * member gives its number directly.
 */
namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>
    /// Casting any int to this type succeeds even when no member has that value, so a received code
    /// must be checked with Enum.IsDefined before it is trusted. A new member needs a value not
    /// already taken, because two members with the same number cannot be told apart once cast.
    /// </summary>
    public enum CommandIdentifier
    {
        // Max range 0 to 999 (Common commands)
        OpenDatabase = 0,

        ReleaseView = 1,

        CloseDatabase = 2,

        /// <summary>
        /// Numbers in this band skip values such as 1002 and 1003, so a number between two listed
        /// members has no name in this enum.
        /// </summary>
        GetBankConfig = 1000, 

        GetErrorLog = 1001,

        GetSystemLog = 1004,

        GetSequenceState = 1005, 

        GetWeldFileConfig = 1006, 

        GetWeldFile = 1007, 

        GetSmallFile = 1008, 

        GetLargeFile = 1009, 

        GetPCode = 1010, 

        GetWeldList = 1011, 

        GetWireType = 1012, 

        GetProcessName = 1013, 

        GetWireAlloy = 1014, 

        GetWireSize = 1015, 

        GetGasType = 1016, 

        // Bank Combination Commands
        GetBankCombo = 1019, 

        /// <summary>
        /// The heading above GetBankCombo does not open a new band; these codes continue the same
        /// 1000 band up to 1140.
        /// </summary>
        GetCombination = 1020, 

        GetWeldListNumberTag = 1021, 

        GetProgramDetail = 1022, 

        GetArcStartErrorTime = 1029, 

        GetPreflowSequenceState = 1031, 

        GetStartSequenceState = 1032, 

        GetStartRampSequenceState = 1033, 

        GetWeldSequenceState = 1034, 

        GetCraterRampSequenceState = 1035, 

        GetCraterSequenceState = 1036, 

        GetRetractSequenceState = 1037,

        GetPostflowSequenceState = 1038,

        GetProcessCombinations = 1039,

        GetWeldConfigID = 1041,

        GetComboID = 1043,

        GetProcessInfo = 1048,

        GetWeldSeqWebPageProgInfo = 1049,

        /// <summary>
        /// The A and B members are separate codes with consecutive values, as with 1053/1054,
        /// 1055/1056 and 1057/1058.
        /// </summary>
        GetProgramTriggerDataWithPreflowTimeA = 1053,

        GetProgramTriggerDataWithPreflowTimeB = 1054,

        GetWeldConfigIDA = 1055,

        GetWeldConfigIDB = 1056,

        GetWeldSequenceStateA = 1057,

        GetWeldSequenceStateB = 1058,

        /// <summary>
        /// The NoBlob members have their own codes, apart from GetErrorLog at 1001 and GetSystemLog
        /// at 1004.
        /// </summary>
        GetErrorLogNoBlob = 1059,

        GetSystemLogNoBlob = 1060,

        GetSystemLogShortTermDataReset = 1062,

        GetSecondaryLogNoBlob = 1064,

        GetWeldCableConfig = 1065,

        GetSpoolData = 1067,

        GetBankComboWeldTag = 1069,

        GetWelderInformation = 1070,

        GetWireUsed = 1071,

        /// <summary>
        /// SetupProcessName sits in the 1000 band although writes start at 2000; only its number
        /// decides its band.
        /// </summary>
        SetupProcessName = 1072,

        GetProcessSetupWebPageAlloys = 1073,

        GetProcessSetupWebPageGases = 1074,

        GetProcessSetupWebPageWireTypes = 1075,

        GetProcessSetupWebPageWireSizes = 1076,

        GetProcessSetupWebPageProcesses = 1077,

        GetProcessesEnabled = 1078,

        GetI2CInformation = 1079,

        GetWebSpoolData = 1080,

        GetWeldOneID = 1082,

        GetWeldCombinationNumbers = 1083,

        GetBankComboAll = 1084,

        GetAutoCalValues = 1085,

        GetAutoCalVariables = 1086,

        GetMetricProcessCombinations = 1087,

        GetLatestSecondaryLog = 1088,

        GetBankComboRunin = 1089,

        GetBankComboAdaptive = 1090,

        GetAutoCalDoneLog = 1091,

        GetRegionAll = 1092,

        GetRobotMfgAll = 1093,

        GetWeldListTagDescAll = 1095,

        GetAllCustomPrograms = 1096,

        GetCustomName = 1098,

        GetCustomText = 1099,

        GetCustomProgramShortName = 1100,

        GetPreflowEnables = 1102,

        GetStartEnables = 1103,

        GetStartRampEnables = 1104,

        GetCraterEnables = 1105,

        GetCraterRampEnables = 1106,

        GetRetractEnables = 1107,

        GetPostflowEnables = 1108,

        GetRegionSelected = 1112,

        /// <summary>
        /// GetCombinatinID at 1113 is a separate code from GetComboID at 1043 and GetCombination at
        /// 1020.
        /// </summary>
        GetCombinatinID = 1113,

        GetErrorList = 1114,

        GetSoftwareList = 1115,

        GetSoftwarePartNumber = 1116,

        GetWiFiEncryption = 1118,

        GetWiFiAuthentication = 1119,

        GetInsightCoreInfo = 1120,

        GetProcessCombinationsSubset = 1121,

        GetBankConfigBankTwo = 1122,

        GetAimSettingsInfo = 1123,

        GetBankComboBurnback = 1124,

        GetWeldListRetractStart = 1125,

        GetWeldListTouchStart = 1126,

        GetProfilePulseAll = 1127,

        GetProfilePulse = 1128,

        GetLinkedWeldFiles = 1129,

        GetIDTargets = 1130,

        GetErrorsAndPriorities = 1131,

        GetLanguageSelected = 1132,

        GetErrorLogLanguageLookup = 1133,

        GetErrorLanguage = 1134,

        GetWebpageAuthentication = 1135,

        GetPasswordEnables = 1136,

        GetPasswordPassFail = 1137,

        GetWebpageHash = 1138,

        GetWebpageHashLogin = 1139,

        /// <summary>
        /// At 1140, this is the highest code below the write band.
        /// </summary>
        GetMotomanLargeFile = 1140,

        // Max range 2000 to 2999 Write commands
        SetBankConfig = 2000,

        /// <summary>
        /// Some write codes are their read code plus 1000: SetBankConfig 2000 and GetBankConfig
        /// 1000, SetErrorLog 2001 and GetErrorLog 1001, SetPCode 2010 and GetPCode 1010. Others
        /// break the pattern, such as SetBankCombo 2013 against GetBankCombo 1019.
        /// </summary>
        SetErrorLog = 2001,

        SetErrorList = 2002,

        SetSystemLog = 2004,

        SetSequenceState = 2005,

        SetPCode = 2010,

        SetWeldList = 2011,

        SetBankCombo = 2013,

        SetGunLoad = 2014,

        SetErrorEnables = 2017,

        SetPreflow = 2018,

        SetStart = 2019,

        SetWeld = 2020,

        SetCrater = 2021,

        SetPostflow = 2022,

        SetStartRamp = 2023,

        SetCraterRamp = 2024,

        SetRetract = 2025,

        SetTriggerEnables = 2028,

        SetEncoderLock = 2029,

        SetWeldFileEnable = 2031,

        SetWeldCableConfigOnly = 2035,

        SetSpoolData = 2036,

        SetWeldWireInfo = 2037,

        SetWeldWireDate = 2038,

        SetOtherTorchID = 2040,

        SetBankComboProcessInfo = 2042,

        SetServiceDate = 2043,

        SetWelderInfo = 2044,

        SetBankComboAlloy = 2045,

        SetWireUsed = 2046,

        SetProcessEnables = 2047,

        SetI2CInformation = 2048,

        SetDefaultSequencer = 2049,

        SetSecondaryHistLog = 2050,

        SetWeldListComboNumberChange = 2052,

        SetRuninWFS = 2054,

        SetAutoCalMinVolts = 2056,

        SetAutoCalMaxVolts = 2057,

        SetAutoCalMinWfs = 2058,

        SetAutoCalMaxWfs = 2059,

        SetManualCal = 2060,

        /// <summary>
        /// This clear command is numbered in the 2000 band, not the 3000 clear band.
        /// </summary>
        ClearAutoCalStatusFlags = 2061,

        SetDefaultTotalSequencer = 2062,

        SetDefaultTotalWeldList = 2063,

        SetRegion = 2064,

        SetRegionSet = 2065,

        SetRobotMfg = 2066,

        SetRobotMfgSet = 2067,

        SetAllEnables = 2068,

        SetCustomNameDesc = 2069,

        SetBankComboCustomProcessInfo = 2070,

        SetCustomText = 2071,

        /// <summary>
        /// DeleteCustomText also takes a 2000-band number despite its name.
        /// </summary>
        DeleteCustomText = 2072,

        SetWeldListWeldTag = 2073,

        SetBankNumberChange = 2074,

        SetWeldListFileCopyInfoSet = 2075,

        SetSeqEnables = 2076,

        SetSoftwareList = 2077,

        SetEncryption = 2078,

        SetEncryptionSet = 2079,

        SetAuthentication = 2080,

        SetAuthenticationSet = 2081,

        SetInsightCoreInfo = 2082,

        SetAimSettingsInfo = 2083,

        SetDualAllEnables = 2084,

        SetBurnBackTime = 2085,

        SetRetractStartEnable = 2086,

        SetProfilePulse = 2087,

        SetDeleteCustomProgram = 2088,

        SetWebpageAuthentication = 2089,

        /// <summary>
        /// At 2090, this is the highest write code.
        /// </summary>
        SetPasswordPassFail = 2090,

        // Max range 3000 to 3999 Clear Commands
        ClearErrorLog = 3000,

        /// <summary>
        /// The clear codes run without gaps from 3000 to 3004.
        /// </summary>
        ClearSystemLog = 3001,

        ClearErrorTimesLog = 3002,

        ClearErrorList = 3003,

        ClearSoftwareList = 3004,
    }
}
