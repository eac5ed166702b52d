-- SQLite schema of the welder's database used by the SqlBridge service (001_OpenNETCFSqlBridgeDataObjects).
-- Names as the SQL in src/ spells them. Declared types are the SQL CE types the C# code implies: the
-- SqlServerCe stand-in returns values typed by them (tinyint Byte, smallint Int16, int Int32, bit Boolean,
-- datetime DateTime). Single-row settings tables, updated without WHERE, hold one default row.

-- read by GetAllAdaptiveModes
CREATE TABLE AdaptiveMode (
    Description nvarchar(255),
    Mode smallint,
    ProcessName smallint
);

-- written by SetAimSettingsInfo
CREATE TABLE AIMBoardSettings (
    GATEWAY int,
    IP_ADDR int,
    MAC_ID0 smallint,
    MAC_ID1 smallint,
    MAC_ID2 smallint,
    MAC_ID3 smallint,
    MAC_ID4 smallint,
    MAC_ID5 smallint,
    MASK int,
    STATIC_DHCP smallint
);
INSERT INTO AIMBoardSettings (GATEWAY, IP_ADDR, MAC_ID0, MAC_ID1, MAC_ID2, MAC_ID3, MAC_ID4, MAC_ID5, MASK, STATIC_DHCP) VALUES (0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- read by GetWebpageHash, GetWebpageHashLogin
CREATE TABLE AuthenticationLookup (
    Hash nvarchar(128),
    PinCode int
);

-- read by GetAutoCalValues, GetAutoCalVariables; written by ClearAutoCalStatusFlags, SetAutoCalMaxVolts, SetAutoCalMaxWfs, SetAutoCalMinVolts, SetAutoCalMinWfs, SetManualCal
CREATE TABLE AutoCalVariables (
    ManualCalStatus smallint,
    MaxVolts smallint,
    MaxVoltsCalPoint smallint,
    MaxVoltsCalStatus smallint,
    MaxWFS smallint,
    MaxWFSCalPoint smallint,
    MaxWFSCalStatus smallint,
    MinVolts smallint,
    MinVoltsCalPoint smallint,
    MinVoltsCalStatus smallint,
    MinWFS smallint,
    MinWFSCalPoint smallint,
    MinWFSCalStatus smallint
);
INSERT INTO AutoCalVariables (ManualCalStatus, MaxVolts, MaxVoltsCalPoint, MaxVoltsCalStatus, MaxWFS, MaxWFSCalPoint, MaxWFSCalStatus, MinVolts, MinVoltsCalPoint, MinVoltsCalStatus, MinWFS, MinWFSCalPoint, MinWFSCalStatus) VALUES (0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- read by GetBankAdmLog; written by SetBankAdmLog
CREATE TABLE BankADM (
    [Bank Number ID] smallint,
    ErrorTime datetime,
    [Idle Time] int,
    NumErrors smallint,
    Parts smallint,
    [Time Ended] datetime,
    [Time Stamp] datetime,
    Utilization int,
    [Weld Time] int,
    Welds int,
    WeldsPerPart smallint,
    [Wire Used] int
);

-- read by GetBankCombo, GetBankComboAdaptive, GetBankComboAll, GetBankComboBurnback, GetBankComboRunin, GetBankComboWeldTag, ...; written by SetBankCombo, SetBankComboAlloy, SetBankComboCustomProcessInfo, SetBankComboProcessInfo, SetBankComboUIMTag, SetBurnBackTime, ...
CREATE TABLE BankCombos (
    AdaptiveOnOff smallint,
    AlloySelect smallint,
    BankNumber smallint,
    BurnbackTime smallint,
    CombinationID smallint,
    ComboNumber smallint,
    InductOrSharparc smallint,
    RunInWFS smallint,
    VoltageOrTrim smallint,
    WeldTAG nvarchar(50),
    WfsOrCurrent smallint
);

-- read by GetBankConfig, GetBankConfigBankTwo, SetBankConfig; written by SetBankConfig, SetEncoderLock, SetErrorEnables, SetGunLoad
CREATE TABLE BankConfig (
    BankConfigID smallint,
    EncoderLock smallint,
    ErrorEnable smallint,
    GunLoadLen smallint,
    GunLoadWFS smallint,
    UnitType smallint
);

-- read by GetAllCustomPrograms, GetAllValidWireTypes, GetBankCombo, GetBankComboAll, GetCombinatinID, GetComboFixedRefNumber, ...; written by DeleteCustomText, SetCustomText, SetDeleteCustomProgram, SetProgramDetail
CREATE TABLE Combinations (
    Author nvarchar(50),
    ComboID smallint,
    [Date] datetime,
    GasID tinyint,
    LongDescription ntext,
    Machine int,
    Metric tinyint,
    ProcessNameID tinyint,
    ProcessProgramID smallint,
    ShortDescription nvarchar(255),
    Visible tinyint,
    WireAlloyID smallint,
    WireSizeID tinyint,
    WireTypeID tinyint
);

-- read by GetErrorsAndPriorities
CREATE TABLE Error_List (
    ErrorID smallint,
    ErrorPriority smallint,
    HandleFlag smallint
);

-- read by GetErrorLanguage, GetErrorLogLanguageLookup
CREATE TABLE ErrorLanguageLookup (
    ErrorLogMessage nvarchar(255),
    ID smallint,
    Language smallint,
    UIBoldMessage nvarchar(255),
    UIErrorMessage nvarchar(255),
    UILEDMessage nvarchar(255),
    UISolutionMessage nvarchar(255)
);

-- read by GetErrorList; written by ClearErrorList, SetErrorList
CREATE TABLE ErrorList (
    [Error Blob] ntext,
    [Error ID] smallint
);

-- read by GetBankErrorLog, GetErrorLog, GetErrorLogLanguageLookup, GetErrorLogNoBlob, GetErrorTypeLog, SetErrorLog; written by ClearErrorLog, ClearErrorTimesLog, SetErrorLog
-- LogIndex auto-numbers (rowid alias; SQL CE identity).
CREATE TABLE ErrorLog (
    LogIndex INTEGER PRIMARY KEY,
    [Bank Number] smallint,
    [Error Blob] ntext,
    [Error Type] smallint,
    [Sequence State] smallint,
    [Time Stamp] datetime,
    [Weld File Number] smallint
);

-- read by GetFCCIDs
CREATE TABLE FCC_ID (
    [Index] smallint,
    Value nvarchar(50)
);

-- read by GetFixedRefNumber, GetGasType, GetMotomanLargeFile, GetProcessSetupWebPageGases, GetProgramDetail, GetWeldFileProcessDetail
CREATE TABLE GasType (
    [Gas Description] nvarchar(255),
    [Gas ID] tinyint,
    [Gas Tag] nvarchar(50)
);

-- read by GetInsightCoreInfo, GetInsightCoreSettings, GetInsightCoreValue; written by SetInsightCoreInfo, SetInsightCoreSettings
-- [Key] is compared with = (SetInsightCoreSettings), hence COLLATE NOCASE as in SQL CE.
CREATE TABLE InsightCoreSettings (
    [Index] int,
    [Key] nvarchar(50) COLLATE NOCASE,
    Value ntext
);

-- read by GetPCode, SetPCode; written by SetPCode
CREATE TABLE PCodes (
    PCode smallint,
    Value smallint
);

-- read by GetFixedRefNumber, GetLargeFile, GetMetricProcessCombinations, GetMotomanLargeFile, GetProcessCombinations, GetProcessCombinationsSubset, ...; written by SetProcessEnables
CREATE TABLE ProcessName (
    [Long Name] nvarchar(255),
    [Name ID] tinyint,
    [Process TAG] nvarchar(50),
    ProcessEnabled int
);

-- read by GetAdaptiveMode, GetComboFixedRefNumber, GetFixedRefNumber; written by SetAdaptiveMode, SetFixedRefNumber
CREATE TABLE ProcessProgram (
    [Adaptive Mode] smallint,
    [Fixed Ref Number] smallint,
    Process smallint,
    [Process Program ID] smallint
);

-- read by GetProfilePulse, GetProfilePulseAll; written by SetProfilePulse
CREATE TABLE ProfilePulseSettings (
    ArcLengthMax smallint,
    ArcLengthMin smallint,
    ArcLengthPercentage smallint,
    ComboNumber smallint,
    Frequency smallint,
    FrequencyMax smallint,
    FrequencyMin smallint,
    ProfilePulseEnable smallint,
    WfsMax smallint,
    WfsMin smallint,
    WFSPercentage smallint
);

-- read by GetLanguageSelected, GetRegionAll, GetRegionSelected; written by SetRegion, SetRegionSet
CREATE TABLE RegionConfig (
    CEProgramEnable smallint,
    Language smallint,
    MetricEnable smallint,
    Region nvarchar(50),
    RegionID smallint,
    ScalingEnable smallint,
    Selected bit
);

-- read by GetRobotMfgAll; written by SetRobotMfg, SetRobotMfgSet
CREATE TABLE RobotMfg (
    MfgID smallint,
    MfgName nvarchar(50),
    Selected smallint
);

-- read by GetLatestSecondaryLog, GetSecondaryLogNoBlob, SetSecondaryHistLog, SetSecondaryLogConfigOnly; written by SetSecondaryHistLog, SetSecondaryLogConfigOnly
-- The measurement columns are those the SELECTs read (GetSecondaryLogNoBlob, GetLatestSecondaryLog) and
-- SetSecondaryHistLog writes; the spaced names after them are the configuration that the orphan
-- SetSecondaryLogConfigOnly inserts and nothing reads. LogIndex auto-numbers (rowid alias).
CREATE TABLE SecondaryHistoricalLog (
    LogIndex INTEGER PRIMARY KEY,
    DacCalHighCurrent int,
    DacCalHighDacTicks int,
    DacCalLowCurrent int,
    DacCalLowDacTicks int,
    InductanceCompRamprate int,
    InductanceCompVoltsErr int,
    MeasuredCableResistance int,
    MeasuredCableVoltage int,
    MeasuredCurrent int,
    MeasuredTorchResistance int,
    MeasuredTorchVoltage int,
    PassFail int,
    [Time Stamp] datetime,
    [Selected Torch] int,
    [Calculated Torch Resistance] int,
    [Total Secondary Cable Length] int,
    [Measured Torch Voltage] int,
    [Measured Torch Resistance] int,
    [Measured Secondary Voltage] int,
    [Measured Secondary Current] int,
    [Measured Secondary Inductance] int,
    [Calculated Secondary Inductance] int,
    [Measured Secondary Resistance] int,
    [Calculated Secondary Resistance] int,
    [Pass_Fail] int
);

-- read by GetCraterEnables, GetCraterRampEnables, GetCraterRampSequenceState, GetCraterSequenceState, GetPostflowEnables, GetPostflowSequenceState, ...; written by SetCrater, SetCraterRamp, SetDefaultSequencer, SetDefaultTotalSequencer, SetPostflow, SetRetract, ...
-- Read by POSITION (SELECT SequenceStateList.*): 0-23 GetInt16, 24 GetBoolean, 25-33 GetInt16. Keep this order.
CREATE TABLE SequenceStateList (
    SequenceStateID smallint,
    SequenceState smallint,
    SmartEnable smallint,
    TBDEnable smallint,
    SimpleEnable smallint,
    ManualEnable smallint,
    Volts smallint,
    VoltsMin smallint,
    VoltsMax smallint,
    Trim smallint,
    TrimMin smallint,
    TrimMax smallint,
    [Current] smallint,
    CurrentMin smallint,
    CurrentMax smallint,
    WFS smallint,
    WFSMin smallint,
    WFSMax smallint,
    Inductance smallint,
    InductanceMin smallint,
    InductanceMax smallint,
    SharpArc smallint,
    SharpArcMin smallint,
    SharpArcMax smallint,
    RampbyTime bit,
    RampUp smallint,
    RampDown smallint,
    RetractMin smallint,
    RetractMax smallint,
    Timeout smallint,
    TimeoutMin smallint,
    TimeoutMax smallint,
    ScheduleIn smallint,
    ScheduleOut smallint
);

-- read by GetAxcessEOptions
CREATE TABLE SoftwareOptions (
    ACCUSPEEDOPTION smallint,
    I1000OPTION smallint,
    I2000OPTION smallint,
    RMDOPTION smallint
);

-- read by GetSoftwareList, GetSoftwarePartNumber; written by ClearSoftwareList
CREATE TABLE SoftwareVersions (
    [Name] nvarchar(50),
    [Part Number] int,
    [Revision Letter] nvarchar(50)
);

-- read by GetI2CInformation, GetMetricProcessCombinations, GetProcessCombinations; written by SetI2CInformation
CREATE TABLE SPIFlashVariables (
    BaseMachineSerialNumber nvarchar(50),
    EngineSize smallint,
    FeederType smallint,
    UpgradeSerialNumber nvarchar(50)
);
INSERT INTO SPIFlashVariables (BaseMachineSerialNumber, EngineSize, FeederType, UpgradeSerialNumber) VALUES ('', 0, 0, '');

-- read by GetAutoCalDoneLog, GetSystemLog, GetSystemLogNewWireSpoolDate, GetSystemLogNoBlob, GetSystemLogShortTermDataReset; written by ClearSystemLog, SetSystemLog
CREATE TABLE SystemChangeLog (
    [Bank Number] smallint,
    [Sequence State] smallint,
    [System Data Blob] ntext,
    [System Log Type] smallint,
    [TimeStamp] datetime,
    [Weld File Number] smallint
);

-- read by TestImpactDatabase; written by TestImpactDatabase
-- Lives in IMPACTDatabase.sdf on the welder; AutoID auto-numbers (rowid alias; SQL CE identity).
CREATE TABLE tblWeldReport (
    AutoID INTEGER PRIMARY KEY
);

-- read by GetPasswordEnables, GetPasswordPassFail, GetWebpageAuthentication, GetWebpageHash; written by SetPasswordPassFail, SetWebpageAuthentication
CREATE TABLE WebPageAuthentication (
    AuthenticationEnable smallint,
    AutoLogOutEnable smallint,
    CompareStatus smallint,
    PinNumber nvarchar(10)
);
INSERT INTO WebPageAuthentication (AuthenticationEnable, AutoLogOutEnable, CompareStatus, PinNumber) VALUES (0, 0, 0, '');

-- read by GetWeldFileAdmLog
-- Read by POSITION (SELECT *, GetWeldFileAdmLog): 0 GetDateTime, 1 GetInt32, 2-23 GetInt16. Keep this order.
CREATE TABLE WeldADM (
    [Time Stamp] datetime,
    WeldID int,
    ActualVoltage smallint,
    StdDeviationActualVoltage smallint,
    ActualCurrent smallint,
    StdDeviationActualCurrent smallint,
    ActualWFS smallint,
    StdDeviationActualWFS smallint,
    ActualMotorCurrent smallint,
    StdDeviationActualMotorCurrent smallint,
    VoltageOrTrimCommand smallint,
    WFSOrCurrentCommand smallint,
    StartCurrent smallint,
    StartVoltage smallint,
    RunInTime smallint,
    StartTime smallint,
    WeldTime smallint,
    AmountOfWireUsed smallint,
    NumberOfWelds smallint,
    Deposition smallint,
    HeatInput smallint,
    ArcStartErrorCounter smallint,
    ArcOutageErrorCounter smallint,
    ArcEndErrorCounter smallint
);

-- read by GetWeldCableConfig; written by SetDualRightTorchConfig, SetOtherTorchID
CREATE TABLE WeldCableConfig (
    BankNumber smallint,
    NegativeLength smallint,
    NegativeSize smallint,
    PositiveLength smallint,
    PositiveSize smallint,
    SecondaryResistance smallint,
    StudOrSenseLead smallint,
    TorchID smallint,
    TorchResistance smallint
);

-- read by GetConfigTriggerStateInfo, GetProgramTriggerDataWithPreflowTime, GetProgramTriggerDataWithPreflowTimeB, GetWeldConfigID, GetWeldConfigIDA, GetWeldFileConfig, ...; written by SetWeldFileConfig
CREATE TABLE WeldConfig (
    DualSchedule bit,
    SeqSel smallint,
    TrigDualSched bit,
    TrigProgSel bit,
    WeldConfigID smallint
);

-- read by GetConfigTriggerStateInfo, GetCraterEnables, GetCraterRampEnables, GetCraterRampSequenceState, GetCraterSequenceState, GetIDTargets, ...; written by SetAllEnables, SetBankNumberChange, SetCustomNameDesc, SetDefaultTotalWeldList, SetDualAllEnables, SetRetractStartEnable, ...
CREATE TABLE WeldList (
    ArcStartID smallint,
    [Bank Number ID] smallint,
    CraterID smallint,
    CraterRampID smallint,
    ErrorID smallint,
    FileEnable smallint,
    PostflowID smallint,
    PreflowID smallint,
    RetractStart smallint,
    StandByID smallint,
    StartPowerID smallint,
    StartPowerRampID smallint,
    StopRetractID smallint,
    TouchSenseID smallint,
    TrigProgSelID smallint,
    TweenerID smallint,
    [Weld ID] smallint,
    Weld1ID smallint,
    Weld2ID smallint,
    Weld3ID smallint,
    Weld4ID smallint,
    Weld5ID smallint,
    Weld6ID smallint,
    Weld7ID smallint,
    WeldComboNum smallint,
    WeldConfigID smallint,
    WeldDescription nvarchar(255),
    WeldTAG nvarchar(50),
    Weld_Number smallint
);

-- read by GetWeldLogNoBlob
-- LogIndex auto-numbers (rowid alias; SQL CE identity).
CREATE TABLE WeldLog (
    LogIndex INTEGER PRIMARY KEY,
    ActualAmps smallint,
    ActualVolts smallint,
    ActualWFS smallint,
    BankNumber smallint,
    CommandSAorI smallint,
    CommandVorT smallint,
    CommandWFSorAmps smallint,
    [TimeStamp] datetime,
    WeldNumber smallint
);

-- read by GetWelderInformation; written by SetWelderInfo, SetServiceDate
-- Single row. Text sizes: FenvoTor.Communication.Defines (stubs/FenvoTor/Defines.cs) less two.
CREATE TABLE WelderInfo (
    AssetNumber nvarchar(20),
    PhysicalLocation nvarchar(40),
    ServiceDate datetime
);
INSERT INTO WelderInfo (AssetNumber, PhysicalLocation, ServiceDate) VALUES ('', '', NULL);

-- read by GetWiFiAuthentication; written by SetAuthentication, SetAuthenticationSet
CREATE TABLE WiFiAuthentication (
    [Index] smallint,
    Selected smallint,
    Type nvarchar(50)
);

-- read by GetWiFiEncryption; written by SetEncryption, SetEncryptionSet
CREATE TABLE WiFiEncryption (
    [Index] smallint,
    Selected smallint,
    Type nvarchar(50)
);

-- read by GetFixedRefNumber, GetLargeFile, GetMotomanLargeFile, GetProcessInfo, GetProcessSetupWebPageAlloys, GetProgramDetail, ...
CREATE TABLE WireAlloy (
    WireAlloyDesc nvarchar(50),
    WireAlloyID smallint,
    WireAlloyIndex tinyint,
    WireAlloyTAG nvarchar(50),
    WireTypeID tinyint
);

-- read by GetFixedRefNumber, GetMotomanLargeFile, GetProcessSetupWebPageWireSizes, GetProgramDetail, GetSelectedWireSizes, GetWeldFileProcessDetail, ...
CREATE TABLE WireSize (
    [Size name] nvarchar(50),
    [Size TAG] nvarchar(50),
    [Wire Size ID] tinyint
);

-- read by GetSpoolData, GetWebSpoolData; written by SetSpoolData, SetWeldWireDate, SetWeldWireInfo, SetWireWeight
-- WireWeight is written only by SetWireWeight; every other statement uses SpoolWeight.
CREATE TABLE WireSpoolData (
    BankNumber smallint,
    InchesUsed int,
    NewSpoolDate datetime,
    PoundsRemaining smallint,
    PoundsUsed smallint,
    SpoolID smallint,
    SpoolWeight smallint,
    WireLowWarningLevelPounds smallint,
    WireWeight smallint
);

-- read by GetAllValidWireTypes, GetFixedRefNumber, GetMotomanLargeFile, GetProcessSetupWebPageWireTypes, GetProgramDetail, GetWeldFileProcessDetail, ...; written by SetWireType
CREATE TABLE WireType (
    [Metal Name] nvarchar(50),
    [Metal TAG] nvarchar(50),
    WireTypeID tinyint
);

-- read by GetWireUsed; written by SetWireUsed
CREATE TABLE WireUsed (
    BankNumber smallint,
    ComboNumber smallint,
    WireUsedInchesLT int,
    WireUsedInchesST int
);

-- read by GetBankCombo, GetBankComboAll, GetComboID, GetSmallFile
CREATE TABLE WireWeight (
    AlloyID smallint,
    SizeID tinyint,
    TypeID tinyint,
    Weight smallint
);
