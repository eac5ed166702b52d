/*
 * Turns an incoming Message into the strongly typed Command object that matches it. GetCommand
 * asks Command.GetIdentifier for the CommandIdentifier carried by the message. A single switch
 * then picks the concrete class for that identifier and passes the same Message to its
 * constructor, which is where the body is unpacked. Nothing is cached or shared between calls, so
 * every call builds a fresh object from the message it is given. An identifier with no case ends
 * in a NotSupportedException, so the enum and this switch must be kept in step.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>
    /// Provides strong-type access to commands and handles marshalling the command
    /// contents from and to the message bodies
    /// </summary>
    public sealed class CommandFactory
    {
        /// <summary>
        /// Returns a new instance of a Command subclass for msg. The declared return type is the
        /// base Command, so callers must cast or use virtual members to reach data specific to one
        /// command. The method is static and the class declares no fields, so concurrent calls do
        /// not interfere with each other through this class. Whatever the chosen constructor does
        /// with msg, including any exception it throws while reading the body, reaches the caller
        /// unchanged because no case catches anything.
        /// </summary>
        public static Command GetCommand(Message msg)
        {
            // The identifier is read once and compared against constant enum members. C# forbids
            // duplicate case labels, so each identifier maps to at most one class. A value
            // matching no listed member falls to the default branch, and that includes a numeric
            // value that is not a named member of CommandIdentifier. This method does not change
            // msg; only GetIdentifier sees it before the chosen constructor receives it whole.
            switch (Command.GetIdentifier(msg))
            {
                // Every case has the same shape: build the class whose name equals the identifier
                // and return at once. There is no fall-through between cases and no setup shared
                // between them. Adding a command means adding an enum member, a class with a
                // constructor that takes a Message, and a case here. Skipping the case makes
                // GetCommand throw for that identifier.
                case CommandIdentifier.OpenDatabase:
                    // OpenDatabase, ReleaseView and CloseDatabase are independent commands.
                    // Nothing in this factory pairs an open with a close or tracks an open
                    // database, so any such pairing is left to whoever handles the built commands.
                    return new Commands.OpenDatabase(msg);
                case CommandIdentifier.ReleaseView:
                    return new Commands.ReleaseView(msg);
                case CommandIdentifier.CloseDatabase:
                    return new Commands.CloseDatabase(msg);
                // The bank combo reads come as several identifiers (plain, Runin, Adaptive,
                // Burnback), and each has its own class. A caller can therefore tell them apart by
                // runtime type as well as by identifier.
                case CommandIdentifier.GetBankCombo:
                    return new Commands.GetBankCombo(msg);
                case CommandIdentifier.GetErrorLanguage:
                    return new Commands.GetErrorLanguage(msg);
                case CommandIdentifier.GetBankComboRunin:
                    return new Commands.GetBankComboRunin(msg);
                case CommandIdentifier.GetBankComboAdaptive:
                    return new Commands.GetBankComboAdaptive(msg);
                case CommandIdentifier.GetBankComboBurnback:
                    return new Commands.GetBankComboBurnback(msg);
                // The AutoCal cases give the read, each limit setter (MinVolts, MaxVolts, MinWfs,
                // MaxWfs) and the status-flag clear their own identifier and class. Each of those
                // operations arrives as a separate message type.
                case CommandIdentifier.GetAutoCalValues:
                    return new Commands.GetAutoCalValues(msg);
                case CommandIdentifier.SetAutoCalMinVolts:
                    return new Commands.SetAutoCalMinVolts(msg);
                case CommandIdentifier.SetAutoCalMaxVolts:
                    return new Commands.SetAutoCalMaxVolts(msg);
                case CommandIdentifier.SetAutoCalMinWfs:
                    return new Commands.SetAutoCalMinWfs(msg);
                case CommandIdentifier.SetAutoCalMaxWfs:
                    return new Commands.SetAutoCalMaxWfs(msg);
                case CommandIdentifier.ClearAutoCalStatusFlags:
                    return new Commands.ClearAutoCalStatusFlags(msg);
                // GetBankConfig and GetBankConfigBankTwo are distinct identifiers with distinct
                // classes. The factory chooses between them only by identifier and reads no other
                // part of the message.
                case CommandIdentifier.GetBankConfig:
                    return new Commands.GetBankConfig(msg);
                case CommandIdentifier.GetBankConfigBankTwo:
                    return new Commands.GetBankConfigBankTwo(msg);
                case CommandIdentifier.GetCombination:
                    return new Commands.GetCombination(msg);
                case CommandIdentifier.GetCustomName:
                    return new Commands.GetCustomName(msg);
                case CommandIdentifier.GetCustomText:
                    return new Commands.GetCustomText(msg);
                // The log reads have both full and NoBlob forms as separate identifiers. Which
                // form gets built depends only on the identifier in the message, because the
                // factory passes no options of its own to any constructor.
                case CommandIdentifier.GetErrorLog:
                    return new Commands.GetErrorLog(msg);
                case CommandIdentifier.GetErrorLogNoBlob:
                    return new Commands.GetErrorLogNoBlob(msg);
                case CommandIdentifier.GetErrorLogLanguageLookup:
                    return new Commands.GetErrorLogLanguageLookup(msg);
                case CommandIdentifier.GetSystemLog:
                    return new Commands.GetSystemLog(msg);
                case CommandIdentifier.GetErrorList:
                    return new Commands.GetErrorList(msg);
                case CommandIdentifier.GetInsightCoreInfo:
                    return new Commands.GetInsightCoreInfo(msg);
                case CommandIdentifier.GetSoftwareList:
                    return new Commands.GetSoftwareList(msg);
                case CommandIdentifier.GetSoftwarePartNumber:
                    return new Commands.GetSoftwarePartNumber(msg);
                case CommandIdentifier.GetI2CInformation:
                    return new Commands.GetI2CInformation(msg);
                case CommandIdentifier.GetAimSettingsInfo:
                    return new Commands.GetAimSettingsInfo(msg);
                case CommandIdentifier.GetSystemLogNoBlob:
                    return new Commands.GetSystemLogNoBlob(msg);
                case CommandIdentifier.GetAutoCalDoneLog:
                    return new Commands.GetAutoCalDoneLog(msg);
                case CommandIdentifier.GetSecondaryLogNoBlob:
                    return new Commands.GetSecondaryLogNoBlob(msg);
                case CommandIdentifier.GetLatestSecondaryLog:
                    return new Commands.GetLatestSecondaryLog(msg);
                case CommandIdentifier.GetWelderInformation:
                    return new Commands.GetWelderInformation(msg);
                case CommandIdentifier.GetSystemLogShortTermDataReset:
                    return new Commands.GetSystemLogShortTermDataReset(msg);
                case CommandIdentifier.GetSequenceState:
                    return new Commands.GetSequenceState(msg);
                case CommandIdentifier.GetWeldFileConfig:
                    return new Commands.GetWeldFileConfig(msg);
                // GetWeldFile, GetSmallFile and GetLargeFile are separate identifiers. The factory
                // does not inspect the message size to choose among them, so a message tagged with
                // one of these identifiers always produces that class.
                case CommandIdentifier.GetWeldFile:
                    return new Commands.GetWeldFile(msg);
                case CommandIdentifier.GetSmallFile:
                    return new Commands.GetSmallFile(msg);
                case CommandIdentifier.GetLargeFile:
                    return new Commands.GetLargeFile(msg);
                case CommandIdentifier.GetMotomanLargeFile:
                    return new Commands.GetMotomanLargeFile(msg);
                case CommandIdentifier.GetErrorsAndPriorities:
                    return new Commands.GetErrorsAndPriorities(msg);
                // These four classes are named without the Commands qualifier that the other cases
                // use. C# resolves them by ordinary name lookup from the
                // OpenNETCF.SqlBridge.DataObjects namespace and the using directives at the top of
                // the file. Moving or renaming these types needs a matching edit here.
                case CommandIdentifier.GetPCode:
                    return new GetPCode(msg);
                case CommandIdentifier.GetCombinatinID:
                    return new GetCombinatinID(msg);
                case CommandIdentifier.GetRegionSelected:
                    return new GetRegionSelected(msg);
                case CommandIdentifier.GetLanguageSelected:
                    return new GetLanguageSelected(msg);
                // The weld list reads and the wire, process and gas lookups that follow each map
                // one identifier to one class, with no extra arguments. Anything a command needs,
                // such as which list or entry it targets, must come from the message body that its
                // constructor reads.
                case CommandIdentifier.GetWeldList:
                    return new Commands.GetWeldList(msg);
                case CommandIdentifier.GetWeldListRetractStart:
                    return new Commands.GetWeldListRetractStart(msg);
                case CommandIdentifier.GetWireType:
                    return new Commands.GetWireType(msg);
                case CommandIdentifier.GetProcessName:
                    return new Commands.GetProcessName(msg);
                case CommandIdentifier.GetWireAlloy:
                    return new Commands.GetWireAlloy(msg);
                case CommandIdentifier.GetWireSize:
                    return new Commands.GetWireSize(msg);
                case CommandIdentifier.GetGasType:
                    return new Commands.GetGasType(msg);
                // The setters start here. As with the reads, this method only builds the object
                // and applies no change itself, so any effect a Set command has belongs to the
                // built object or its caller, not to GetCommand.
                case CommandIdentifier.SetBankCombo:
                    return new Commands.SetBankCombo(msg);
                case CommandIdentifier.SetRuninWFS:
                    return new Commands.SetRuninWFS(msg);
                case CommandIdentifier.SetDeleteCustomProgram:
                    return new Commands.SetDeleteCustomProgram(msg);
                case CommandIdentifier.SetBurnBackTime:
                    return new Commands.SetBurnBackTime(msg);
                // SetRegion and SetRegionSet, like the Encryption, Authentication and RobotMfg
                // pairs below, are separate identifiers with separate classes. The factory does
                // not link the Set form to its partner; each is handled as an unrelated command.
                case CommandIdentifier.SetRegion:
                    return new Commands.SetRegion(msg);
                case CommandIdentifier.SetRegionSet:
                    return new Commands.SetRegionSet(msg);
                case CommandIdentifier.SetEncryption:
                    return new Commands.SetEncryption(msg);
                case CommandIdentifier.SetEncryptionSet:
                    return new Commands.SetEncryptionSet(msg);
                case CommandIdentifier.SetAuthentication:
                    return new Commands.SetAuthentication(msg);
                case CommandIdentifier.SetAuthenticationSet:
                    return new Commands.SetAuthenticationSet(msg);
                case CommandIdentifier.SetRobotMfg:
                    return new Commands.SetRobotMfg(msg);
                case CommandIdentifier.SetRobotMfgSet:
                    return new Commands.SetRobotMfgSet(msg);
                // The three SetDefault identifiers (Sequencer, TotalSequencer, TotalWeldList) each
                // build their own class from the same Message. Adding another default would need
                // its own identifier and case.
                case CommandIdentifier.SetDefaultSequencer:
                    return new Commands.SetDefaultSequencer(msg);
                case CommandIdentifier.SetDefaultTotalSequencer:
                    return new Commands.SetDefaultTotalSequencer(msg);
                case CommandIdentifier.SetDefaultTotalWeldList:
                    return new Commands.SetDefaultTotalWeldList(msg);
                case CommandIdentifier.SetBankConfig:
                    return new Commands.SetBankConfig(msg);
                case CommandIdentifier.SetWeldCableConfigOnly:
                    return new Commands.SetWeldCableConfigOnly(msg);
                case CommandIdentifier.SetOtherTorchID:
                    return new Commands.SetOtherTorchID(msg);
                case CommandIdentifier.SetWeldWireInfo:
                    return new Commands.SetWeldWireInfo(msg);
                case CommandIdentifier.SetWeldWireDate:
                    return new Commands.SetWeldWireDate(msg);
                case CommandIdentifier.SetSpoolData:
                    return new Commands.SetSpoolData(msg);
                case CommandIdentifier.SetGunLoad:
                    return new Commands.SetGunLoad(msg);
                case CommandIdentifier.SetErrorEnables:
                    return new Commands.SetErrorEnables(msg);
                case CommandIdentifier.SetProcessEnables:
                    return new Commands.SetProcessEnables(msg);
                case CommandIdentifier.SetEncoderLock:
                    return new Commands.SetEncoderLock(msg);
                // SetErrorLog, SetErrorList, SetSoftwareList and SetSystemLog mirror the Get cases
                // above by name but are distinct identifiers. A read and a write for the same data
                // never share a class through this factory.
                case CommandIdentifier.SetErrorLog:
                    return new Commands.SetErrorLog(msg);
                case CommandIdentifier.SetErrorList:
                    return new Commands.SetErrorList(msg);
                case CommandIdentifier.SetSoftwareList:
                    return new Commands.SetSoftwareList(msg);
                case CommandIdentifier.SetSystemLog:
                    return new Commands.SetSystemLog(msg);
                case CommandIdentifier.SetCustomText:
                    return new Commands.SetCustomText(msg);
                case CommandIdentifier.DeleteCustomText:
                    return new Commands.DeleteCustomText(msg);
                case CommandIdentifier.SetSecondaryHistLog:
                    return new Commands.SetSecondaryHistLog(msg);
                case CommandIdentifier.SetI2CInformation:
                    return new Commands.SetI2CInformation(msg);
                case CommandIdentifier.SetAimSettingsInfo:
                    return new Commands.SetAimSettingsInfo(msg);
                // The sequence-stage setters (Preflow, Start, StartRamp, Weld, Crater, CraterRamp,
                // Retract, Postflow) are listed in the same order as the matching Enables and
                // SequenceState getters further down. Case order has no effect on behaviour, since
                // the switch compares constants.
                case CommandIdentifier.SetSequenceState:
                    return new Commands.SetSequenceState(msg);
                case CommandIdentifier.SetSeqEnables:
                    return new Commands.SetSeqEnables(msg);
                case CommandIdentifier.SetPreflow:
                    return new Commands.SetPreflow(msg);
                case CommandIdentifier.SetStart:
                    return new Commands.SetStart(msg);
                case CommandIdentifier.SetStartRamp:
                    return new Commands.SetStartRamp(msg);
                case CommandIdentifier.SetWeld:
                    return new Commands.SetWeld(msg);
                case CommandIdentifier.SetCrater:
                    return new Commands.SetCrater(msg);
                case CommandIdentifier.SetCraterRamp:
                    return new Commands.SetCraterRamp(msg);
                case CommandIdentifier.SetRetract:
                    return new Commands.SetRetract(msg);
                case CommandIdentifier.SetPostflow:
                    return new Commands.SetPostflow(msg);
                case CommandIdentifier.SetBankComboProcessInfo:
                    return new Commands.SetBankComboProcessInfo(msg);
                case CommandIdentifier.SetBankComboCustomProcessInfo:
                    return new Commands.SetBankComboCustomProcessInfo(msg);
                case CommandIdentifier.SetBankComboAlloy:
                    return new Commands.SetBankComboAlloy(msg);
                case CommandIdentifier.SetProfilePulse:
                    return new Commands.SetProfilePulse(msg);
                case CommandIdentifier.SetWeldFileEnable:
                    return new Commands.SetWeldFileEnable(msg);
                case CommandIdentifier.SetRetractStartEnable:
                    return new Commands.SetRetractStartEnable(msg);
                case CommandIdentifier.SetWeldListFileCopyInfoSet:
                    return new Commands.SetWeldListFileCopyInfoSet(msg);
                // SetAllEnables and SetDualAllEnables are separate identifiers alongside the
                // per-stage enable setters. Choosing the combined or per-stage form is decided by
                // whoever sends the message, not by this method.
                case CommandIdentifier.SetAllEnables:
                    return new Commands.SetAllEnables(msg);
                case CommandIdentifier.SetDualAllEnables:
                    return new Commands.SetDualAllEnables(msg);
                case CommandIdentifier.SetWeldListComboNumberChange:
                    return new Commands.SetWeldListComboNumberChange(msg);
                case CommandIdentifier.SetBankNumberChange:
                    return new Commands.SetBankNumberChange(msg);
                case CommandIdentifier.SetPCode:
                    return new Commands.SetPCode(msg);
                case CommandIdentifier.SetWeldList:
                    return new Commands.SetWeldList(msg);
                case CommandIdentifier.SetWeldListWeldTag:
                    return new Commands.SetWeldListWeldTag(msg);
                case CommandIdentifier.SetCustomNameDesc:
                    return new Commands.SetCustomNameDesc(msg);
                case CommandIdentifier.SetWelderInfo:
                    return new Commands.SetWelderInfo(msg);
                case CommandIdentifier.SetInsightCoreInfo:
                    return new Commands.SetInsightCoreInfo(msg);
                case CommandIdentifier.SetManualCal:
                    return new Commands.SetManualCal(msg);
                case CommandIdentifier.SetServiceDate:
                    return new Commands.SetServiceDate(msg);
                case CommandIdentifier.SetTriggerEnables:
                    return new Commands.SetTriggerEnables(msg);
                // The Clear cases are built exactly like the reads and writes. Whatever they clear
                // is not touched here, so calling GetCommand on a Clear message has no side effect
                // beyond constructing the object.
                case CommandIdentifier.ClearErrorList:
                    return new Commands.ClearErrorList(msg);
                case CommandIdentifier.ClearSoftwareList:
                    return new Commands.ClearSoftwareList(msg);
                case CommandIdentifier.ClearErrorLog:
                    return new Commands.ClearErrorLog(msg);
                case CommandIdentifier.ClearSystemLog:
                    return new Commands.ClearSystemLog(msg);
                case CommandIdentifier.ClearErrorTimesLog:
                    return new Commands.ClearErrorTimesLog(msg);
                case CommandIdentifier.GetWeldListNumberTag:
                    return new Commands.GetWeldListNumberTag(msg);
                case CommandIdentifier.GetLinkedWeldFiles:
                    return new Commands.GetLinkedWeldFiles(msg);
                case CommandIdentifier.GetWeldListTouchStart:
                    return new Commands.GetWeldListTouchStart(msg);
                case CommandIdentifier.GetWeldOneID:
                    return new Commands.GetWeldOneID(msg);
                case CommandIdentifier.GetProgramDetail:
                    return new Commands.GetProgramDetail(msg);
                case CommandIdentifier.GetCustomProgramShortName:
                    return new Commands.GetCustomProgramShortName(msg);
                case CommandIdentifier.GetWeldListTagDescAll:
                    return new Commands.GetWeldListTagDescAll(msg);
                case CommandIdentifier.GetPreflowEnables:
                    return new Commands.GetPreflowEnables(msg);
                case CommandIdentifier.GetStartEnables:
                    return new Commands.GetStartEnables(msg);
                case CommandIdentifier.GetStartRampEnables:
                    return new Commands.GetStartRampEnables(msg);
                case CommandIdentifier.GetCraterEnables:
                    return new Commands.GetCraterEnables(msg);
                case CommandIdentifier.GetCraterRampEnables:
                    return new Commands.GetCraterRampEnables(msg);
                case CommandIdentifier.GetRetractEnables:
                    return new Commands.GetRetractEnables(msg);
                case CommandIdentifier.GetPostflowEnables:
                    return new Commands.GetPostflowEnables(msg);
                // The sequence state reads include A and B forms of the weld stage, and weld
                // config ID and trigger data below have the same forms. The factory does no lookup
                // to choose between the forms; the identifier alone decides which class is built.
                case CommandIdentifier.GetPreflowSequenceState:
                    return new Commands.GetPreflowSequenceState(msg);
                case CommandIdentifier.GetStartSequenceState:
                    return new Commands.GetStartSequenceState(msg);
                case CommandIdentifier.GetStartRampSequenceState:
                    return new Commands.GetStartRampSequenceState(msg);
                case CommandIdentifier.GetWeldSequenceState:
                    return new Commands.GetWeldSequenceState(msg);
                case CommandIdentifier.GetWeldSequenceStateA:
                    return new Commands.GetWeldSequenceStateA(msg);
                case CommandIdentifier.GetWeldSequenceStateB:
                    return new Commands.GetWeldSequenceStateB(msg);
                case CommandIdentifier.GetCraterRampSequenceState:
                    return new Commands.GetCraterRampSequenceState(msg);
                case CommandIdentifier.GetCraterSequenceState:
                    return new Commands.GetCraterSequenceState(msg);
                case CommandIdentifier.GetRetractSequenceState:
                    return new Commands.GetRetractSequenceState(msg);
                case CommandIdentifier.GetPostflowSequenceState:
                    return new Commands.GetPostflowSequenceState(msg);
                // GetProcessCombinations, its Subset form and its Metric form are three distinct
                // identifiers, each with its own class. Any filtering implied by these forms
                // happens in those classes, not in this switch.
                case CommandIdentifier.GetProcessCombinations:
                    return new Commands.GetProcessCombinations(msg);
                case CommandIdentifier.GetProcessCombinationsSubset:
                    return new Commands.GetProcessCombinationsSubset(msg);
                case CommandIdentifier.GetMetricProcessCombinations:
                    return new Commands.GetMetricProcessCombinations(msg);
                case CommandIdentifier.GetWeldConfigID:
                    return new Commands.GetWeldConfigID(msg);
                case CommandIdentifier.GetWeldConfigIDA:
                    return new Commands.GetWeldConfigIDA(msg);
                case CommandIdentifier.GetWeldConfigIDB:
                    return new Commands.GetWeldConfigIDB(msg);
                case CommandIdentifier.GetComboID:
                    return new Commands.GetComboID(msg);
                case CommandIdentifier.GetProcessesEnabled:
                    return new Commands.GetProcessesEnabled(msg);
                case CommandIdentifier.GetWeldCombinationNumbers:
                    return new Commands.GetWeldCombinationNumbers(msg);
                case CommandIdentifier.GetWeldSeqWebPageProgInfo:
                    return new Commands.GetWeldSeqWebPageProgInfo(msg);
                case CommandIdentifier.GetIDTargets:
                    return new Commands.GetIDTargets(msg);
                case CommandIdentifier.GetProcessInfo:
                    return new Commands.GetProcessInfo(msg);
                case CommandIdentifier.GetProcessSetupWebPageAlloys:
                    return new Commands.GetProcessSetupWebPageAlloys(msg);
                case CommandIdentifier.GetProcessSetupWebPageGases:
                    return new Commands.GetProcessSetupWebPageGases(msg);
                case CommandIdentifier.GetProcessSetupWebPageWireTypes:
                    return new Commands.GetProcessSetupWebPageWireTypes(msg);
                case CommandIdentifier.GetProcessSetupWebPageWireSizes:
                    return new Commands.GetProcessSetupWebPageWireSizes(msg);
                case CommandIdentifier.GetProcessSetupWebPageProcesses:
                    return new Commands.GetProcessSetupWebPageProcesses(msg);
                case CommandIdentifier.GetProgramTriggerDataWithPreflowTimeA:
                    return new Commands.GetProgramTriggerDataWithPreflowTimeA(msg);
                case CommandIdentifier.GetProgramTriggerDataWithPreflowTimeB:
                    return new Commands.GetProgramTriggerDataWithPreflowTimeB(msg);
                case CommandIdentifier.GetWeldCableConfig:
                    return new Commands.GetWeldCableConfig(msg);
                case CommandIdentifier.GetSpoolData:
                    return new Commands.GetSpoolData(msg);
                case CommandIdentifier.GetWebSpoolData:
                    return new Commands.GetWebSpoolData(msg);
                case CommandIdentifier.GetBankComboWeldTag:
                    return new Commands.GetBankComboWeldTag(msg);
                case CommandIdentifier.GetBankComboAll:
                    return new Commands.GetBankComboAll(msg);
                case CommandIdentifier.GetProfilePulseAll:
                    return new Commands.GetProfilePulseAll(msg);
                case CommandIdentifier.GetProfilePulse:
                    return new Commands.GetProfilePulse(msg);
                case CommandIdentifier.GetRegionAll:
                    return new Commands.GetRegionAll(msg);
                case CommandIdentifier.GetRobotMfgAll:
                    return new Commands.GetRobotMfgAll(msg);
                case CommandIdentifier.GetWiFiEncryption:
                    return new Commands.GetWiFiEncryption(msg);
                case CommandIdentifier.GetWiFiAuthentication:
                    return new Commands.GetWiFiAuthentication(msg);
                case CommandIdentifier.GetWireUsed:
                    return new Commands.GetWireUsed(msg);
                case CommandIdentifier.GetAutoCalVariables:
                    return new Commands.GetAutoCalVariables(msg);
                case CommandIdentifier.GetAllCustomPrograms:
                    return new Commands.GetAllCustomPrograms(msg);
                case CommandIdentifier.SetWireUsed:
                    return new Commands.SetWireUsed(msg);
                case CommandIdentifier.SetupProcessName:
                    return new Commands.SetupProcessName(msg);
                // The webpage authentication, hash and password cases are built the same way as
                // every other case. This method does not check the message content, so any
                // validation of what the body carries rests with these classes or their callers.
                case CommandIdentifier.GetWebpageAuthentication:
                    return new Commands.GetWebpageAuthentication(msg);
                case CommandIdentifier.GetWebpageHash:
                    return new Commands.GetWebpageHash(msg);
                case CommandIdentifier.GetWebpageHashLogin:
                    return new Commands.GetWebpageHashLogin(msg);
                case CommandIdentifier.GetPasswordPassFail:
                    return new Commands.GetPasswordPassFail(msg);
                case CommandIdentifier.GetPasswordEnables:
                    return new Commands.GetPasswordEnables(msg);
                case CommandIdentifier.SetWebpageAuthentication:
                    return new Commands.SetWebpageAuthentication(msg);
                case CommandIdentifier.SetPasswordPassFail:
                    return new Commands.SetPasswordPassFail(msg);
                // Any identifier without a case lands here, including enum members added without a
                // matching case. The exception message does not include the identifier value, so a
                // caller that needs to log which command failed must get it from the message
                // itself, for example through Command.GetIdentifier.
                default:
                    throw new NotSupportedException("Unsupported command");
            }
        }
    }
}
