/*
 * Holds one part's settings and limits, copies a chosen part with its welds and weld schedules
 * into the shared current part, and packs the part-level values into a fixed-size byte buffer.
 * CopyPartFromListToCurrentPart finds the part in GlobalVariables.lActivePartList by usPartID and
 * rebuilds GlobalVariables.objCurrentPart from it, creating new Weld and WeldSchedule objects and
 * copying each value field by field. CopyWeld_WeldScheduleFromListToCurrentPart then refreshes one
 * weld and its first schedule in place by list position, so it needs the current part's weld list
 * to be built first. Serialize and Deserialize work only on the instance or a new object and touch
 * no shared state.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Part record that serves both as an entry of GlobalVariables.lActivePartList and as
    /// GlobalVariables.objCurrentPart. ICloneable is met with a shallow copy (see Clone), so a
    /// clone does not get its own name, barcode or weld list.
    /// </summary>
    public class PartClass : System.ICloneable
    {
        /// <summary>
        /// Size of the buffer Serialize returns. The fields it writes take 82 bytes, the name and
        /// the barcode in 20-byte slots each.
        /// </summary>
        public const Int32 iLength = 100;
        
        /// <summary>
        /// Part identifier. CopyPartFromListToCurrentPart matches on it, and Serialize writes it
        /// first as 2 bytes in the machine's byte order, taken from BitConverter.
        /// </summary>
        public UInt16               usPartID;   
        /// <summary>
        /// The 20 here is only the starting capacity of the builder. Serialize writes the text in
        /// a 20-byte slot, zero-padded.
        /// </summary>
        public StringBuilder        sPartName = new StringBuilder(20);
        /// <summary>
        /// Barcode text, which Serialize writes into the 20-byte slot after the name. It follows
        /// the same rules as sPartName: one byte per character and no length check, so more than 20
        /// characters run past the slot.
        /// </summary>
        public StringBuilder        sPartBarCode = new StringBuilder(20);
        /// <summary>
        /// Weld count as stored on the part. It is copied and serialized as given, and nothing here
        /// sets it from lWeldList.Count, so the two are only equal if the code that fills them
        /// keeps them so.
        /// </summary>
        public UInt16               usNumberOfWelds;
        /// <summary>
        /// Single byte, copied as is and serialized right after usNumberOfWelds; no code here tests
        /// its value.
        /// </summary>
        public Byte                 bMode;
        /// <summary>
        /// Single byte, copied and serialized the same way as bMode; no code here tests its value.
        /// </summary>
        public Byte                 bAlarmEnable;
        /// <summary>
        /// Each Single from here to fGasUsedLowerLimit is serialized as 4 bytes, nine values and 36
        /// bytes in all. Their place in the buffer comes from the order of the BlockCopy steps in
        /// Serialize, not from this declaration order.
        /// </summary>
        public Single               fOEEIdealCycleTime;
        /// <summary>
        /// Upper and lower limits are stored as separate fields, and no code here checks that the
        /// upper value is at least the lower one.
        /// </summary>
        public Single               fClampTimeUpperLimit;
        public Single               fClampTimeLowerLimit;
        /// <summary>
        /// In each pair the upper limit comes before the lower one, which is also the order
        /// Serialize writes them in.
        /// </summary>
        public Single               fTotalArcTimeUpperLimit;
        public Single               fTotalArcTimeLowerLimit;
        public Single               fWireUsedUpperLimit;
        public Single               fWireUsedLowerLimit;
        public Single               fGasUsedUpperLimit;
        public Single               fGasUsedLowerLimit;
        /// <summary>
        /// Copied by CopyPartFromListToCurrentPart but not written by Serialize, so it is not
        /// carried in the byte buffer.
        /// </summary>
        public UInt16               usPartAccessLevel;      // Part Access Level of Current Logged-in User
        /// <summary>
        /// Welds of the part, each with its own schedule list; none of it is serialized.
        /// CopyPartFromListToCurrentPart clears the current part's list and refills it with new
        /// Weld objects, and CopyWeld_WeldScheduleFromListToCurrentPart reaches into it by
        /// position.
        /// </summary>
        public List<Weld>           lWeldList = new List<Weld>();

        /// <summary>
        /// Shallow copy through MemberwiseClone. Value fields are duplicated, but sPartName,
        /// sPartBarCode and lWeldList are the same objects in both copies. Appending to the clone's
        /// name or adding a weld to it therefore also changes the original. To change one without
        /// the other, those members must be copied separately.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Overwrites GlobalVariables.objCurrentPart with the contents of the first lActivePartList
        /// entry whose usPartID equals usTempPartID; it works on that global object and not on this
        /// instance. It writes into the existing objCurrentPart instead of assigning a new one, so
        /// every holder of that reference sees the change. Welds and schedules are rebuilt as new
        /// objects. If no entry matches, the method returns without changing anything.
        /// </summary>
        public void CopyPartFromListToCurrentPart(UInt16 usTempPartID)
        {
            // Scratch length, reused for each StringBuilder that is cleared below.
            Int32 iLen;
            Int32 iIndex = 0;
            // Set only when the search finds a match, and it guards every write below.
            bool bFoundAJob = false;

            // Linear search whose break keeps the first match, so when two entries share an ID the
            // earlier one wins. Example: IDs [3, 7, 7] with usTempPartID 7 give iIndex 1.
            for (Int32 index = 0; index < GlobalVariables.lActivePartList.Count; index++)
            {
                if (GlobalVariables.lActivePartList[index].usPartID == usTempPartID)
                {
                    iIndex = index;
                    bFoundAJob = true;
                    break;
                }
            }

            // With no match, iIndex stays 0 but nothing reads it, because every copy is inside
            // this branch.
            if (bFoundAJob)
            {
                // Cleared first because welds are re-added with Add below. The weld loop relies on
                // objCurrentPart.lWeldList[i] being the weld just added for source index i, and
                // leftover entries would shift those positions.
                GlobalVariables.objCurrentPart.lWeldList.Clear();
                
                // Taken from the argument, which equals the matched entry's usPartID.
                GlobalVariables.objCurrentPart.usPartID = usTempPartID;

                // Emptying the builder before Append replaces the old name instead of adding to
                // it. The Length check only skips a Remove of zero characters.
                iLen = GlobalVariables.objCurrentPart.sPartName.Length;
                if (iLen > 0)
                {
                    GlobalVariables.objCurrentPart.sPartName.Remove(0, iLen);
                }
                // Appending a StringBuilder copies its current characters, so later edits to the
                // source name do not appear in the current part.
                GlobalVariables.objCurrentPart.sPartName.Append(GlobalVariables.lActivePartList[iIndex].sPartName);

                // Same clear-then-append as the name, applied to the barcode.
                iLen = GlobalVariables.objCurrentPart.sPartBarCode.Length;
                if (iLen > 0)
                {
                    GlobalVariables.objCurrentPart.sPartBarCode.Remove(0, iLen);
                }
                GlobalVariables.objCurrentPart.sPartBarCode.Append(GlobalVariables.lActivePartList[iIndex].sPartBarCode);

                // The scalar fields are plain value copies, and the order of these assignments has
                // no effect.
                GlobalVariables.objCurrentPart.usNumberOfWelds = GlobalVariables.lActivePartList[iIndex].usNumberOfWelds;
                GlobalVariables.objCurrentPart.bMode = GlobalVariables.lActivePartList[iIndex].bMode;
                GlobalVariables.objCurrentPart.bAlarmEnable = GlobalVariables.lActivePartList[iIndex].bAlarmEnable;
                GlobalVariables.objCurrentPart.fOEEIdealCycleTime = GlobalVariables.lActivePartList[iIndex].fOEEIdealCycleTime;
                GlobalVariables.objCurrentPart.fClampTimeUpperLimit = GlobalVariables.lActivePartList[iIndex].fClampTimeUpperLimit;
                GlobalVariables.objCurrentPart.fClampTimeLowerLimit = GlobalVariables.lActivePartList[iIndex].fClampTimeLowerLimit;
                GlobalVariables.objCurrentPart.fTotalArcTimeUpperLimit = GlobalVariables.lActivePartList[iIndex].fTotalArcTimeUpperLimit;
                GlobalVariables.objCurrentPart.fTotalArcTimeLowerLimit = GlobalVariables.lActivePartList[iIndex].fTotalArcTimeLowerLimit;
                GlobalVariables.objCurrentPart.fWireUsedUpperLimit = GlobalVariables.lActivePartList[iIndex].fWireUsedUpperLimit;
                GlobalVariables.objCurrentPart.fWireUsedLowerLimit = GlobalVariables.lActivePartList[iIndex].fWireUsedLowerLimit;
                GlobalVariables.objCurrentPart.fGasUsedUpperLimit = GlobalVariables.lActivePartList[iIndex].fGasUsedUpperLimit;
                GlobalVariables.objCurrentPart.fGasUsedLowerLimit = GlobalVariables.lActivePartList[iIndex].fGasUsedLowerLimit;
                GlobalVariables.objCurrentPart.usPartAccessLevel = GlobalVariables.lActivePartList[iIndex].usPartAccessLevel;
                
                // If the matched part has no welds, the else branch below runs and no Weld is
                // built.
                if (GlobalVariables.lActivePartList[iIndex].lWeldList.Count != 0)
                {
                    // Source welds are copied in order, so destination index i always matches
                    // source index i.
                    for (Int32 i = 0; i < GlobalVariables.lActivePartList[iIndex].lWeldList.Count; i++)
                    {
                        // A fresh Weld for each source weld, so the current part never shares Weld
                        // objects with lActivePartList.
                        Weld tempWeld = new Weld();

                        tempWeld.usWeldID = GlobalVariables.lActivePartList[iIndex].lWeldList[i].usWeldID;
                        tempWeld.usWeldNumber = GlobalVariables.lActivePartList[iIndex].lWeldList[i].usWeldNumber;
                        tempWeld.bGeneralWeldOptions = GlobalVariables.lActivePartList[iIndex].lWeldList[i].bGeneralWeldOptions;
                        tempWeld.bWeldResetEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].bWeldResetEnable;
                        tempWeld.bTestEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].bTestEnable;
                        tempWeld.fDurationUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].fDurationUpperLimit;
                        tempWeld.fDurationLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].fDurationLowerLimit;
                        tempWeld.fDepositionUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].fDepositionUpperLimit;
                        tempWeld.fDepositionLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].fDepositionLowerLimit;
                        tempWeld.bWeldClassID = GlobalVariables.lActivePartList[iIndex].lWeldList[i].bWeldClassID;
                        tempWeld.bWeldDone = GlobalVariables.lActivePartList[iIndex].lWeldList[i].bWeldDone;

                        /// new entry for WeldName
                        /// Copy weld name first
                        iLen = tempWeld.sWeldName.Length;
                        // Clears whatever name a new Weld starts with, so the result is exactly
                        // the source weld's name.
                        if (iLen > 0)
                        {   /// Removes all previous weld name characters
                            tempWeld.sWeldName.Remove(0, iLen);
                        }
                        ///Appends the weld name to the current weld
                        tempWeld.sWeldName.Append(GlobalVariables.lActivePartList[iIndex].lWeldList[i].sWeldName);

                        // The weld is added before its schedules are filled. Because tempWeld is
                        // the object now in the list, the writes through tempWeld below still
                        // reach the current part.
                        GlobalVariables.objCurrentPart.lWeldList.Add(tempWeld);

                        WeldSchedule tempWeldSchedule = new WeldSchedule();
                        GlobalVariables.objCurrentPart.lWeldList[i].lScheduleList.Add(tempWeldSchedule);

                        // The destination list stays one step ahead of j: one schedule is added
                        // before the loop and one more at the end of each pass that has a
                        // successor. Example: a source with 3 schedules copies j=0 and adds one,
                        // copies j=1 and adds one, then copies j=2 and adds none, so 3 schedules
                        // are added in all.
                        for (Int32 j = 0; j < GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList.Count; j++)
                        {
                            // Field-by-field copy into the new schedule, with each assignment
                            // reading the source schedule at the same index j.
                            tempWeld.lScheduleList[j].bWeldFileNumber = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWeldFileNumber;
                            tempWeld.lScheduleList[j].bSegment = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bSegment;
                            tempWeld.lScheduleList[j].bWeldMode = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWeldMode;
                            tempWeld.lScheduleList[j].bFaultPercentageSP = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bFaultPercentageSP;
                            tempWeld.lScheduleList[j].bFaultPercentageSA = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bFaultPercentageSA;
                            tempWeld.lScheduleList[j].bFaultPercentageNGA = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bFaultPercentageNGA;
                            tempWeld.lScheduleList[j].bWarningPercentageSP = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWarningPercentageSP;
                            tempWeld.lScheduleList[j].bWarningPercentageSA = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWarningPercentageSA;
                            tempWeld.lScheduleList[j].bWarningPercentageNGA = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWarningPercentageNGA;
                            tempWeld.lScheduleList[j].bSPEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bSPEnable;
                            tempWeld.lScheduleList[j].bSASensorEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bSASensorEnable;
                            tempWeld.lScheduleList[j].bSAFeatureEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bSAFeatureEnable;
                            tempWeld.lScheduleList[j].bNGAEnable = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bNGAEnable;
                            tempWeld.lScheduleList[j].usWeldStartDelayTime = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].usWeldStartDelayTime;
                            tempWeld.lScheduleList[j].usWeldEndDelayTime = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].usWeldEndDelayTime;

                            // IsGMAW is called on the source schedule with the mode just copied
                            // into the destination, so both sides agree. Its result decides which
                            // set of fields in uGMAW_PGMAW1 and uGMAW_PGMAW2 is copied. One set is
                            // the current and voltage limits with their margins; the other is the
                            // average peak current, PPS, average peak voltage and PW limits. Only
                            // one set is copied per schedule.
                            if (GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].IsGMAW(tempWeld.lScheduleList[j].bWeldMode))
                            {
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin;

                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin;
                            }
                            else
                            {
                                // This branch copies limits only; no margin bytes are copied for
                                // these four pairs.
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit;

                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit;
                                tempWeld.lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit;
                            }
                            // From here on, fields are copied whatever the mode. Wire speed, gas
                            // flow and aux sensor limits come with their margins, and the
                            // remaining measures come as limits only.
                            tempWeld.lScheduleList[j].fWireSpeedUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fWireSpeedUpperLimit;
                            tempWeld.lScheduleList[j].fWireSpeedLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fWireSpeedLowerLimit;
                            tempWeld.lScheduleList[j].bWireSpeedUpperLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWireSpeedUpperLimitMargin;
                            tempWeld.lScheduleList[j].bWireSpeedLowerLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bWireSpeedLowerLimitMargin;

                            tempWeld.lScheduleList[j].fGasFlowUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fGasFlowUpperLimit;
                            tempWeld.lScheduleList[j].fGasFlowLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fGasFlowLowerLimit;
                            tempWeld.lScheduleList[j].bGasFlowUpperLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bGasFlowUpperLimitMargin;
                            tempWeld.lScheduleList[j].bGasFlowLowerLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bGasFlowLowerLimitMargin;

                            tempWeld.lScheduleList[j].fAuxSensorUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAuxSensorUpperLimit;
                            tempWeld.lScheduleList[j].fAuxSensorLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAuxSensorLowerLimit;
                            tempWeld.lScheduleList[j].bAuxSensorUpperLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bAuxSensorUpperLimitMargin;
                            tempWeld.lScheduleList[j].bAuxSensorLowerLimitMargin = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bAuxSensorLowerLimitMargin;

                            tempWeld.lScheduleList[j].fPIUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fPIUpperLimit;
                            tempWeld.lScheduleList[j].fPILowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fPILowerLimit;
                            tempWeld.lScheduleList[j].fSCFUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSCFUpperLimit;
                            tempWeld.lScheduleList[j].fSCFLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSCFLowerLimit;

                            tempWeld.lScheduleList[j].fArcStabilityUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcStabilityUpperLimit;
                            tempWeld.lScheduleList[j].fArcStabilityLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcStabilityLowerLimit;
                            tempWeld.lScheduleList[j].fArcDisturbanceUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcDisturbanceUpperLimit;
                            tempWeld.lScheduleList[j].fArcDisturbanceLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcDisturbanceLowerLimit;
                            tempWeld.lScheduleList[j].fArcVariationUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcVariationUpperLimit;
                            tempWeld.lScheduleList[j].fArcVariationLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcVariationLowerLimit;
                            tempWeld.lScheduleList[j].fArcInconsistencyUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcInconsistencyUpperLimit;
                            tempWeld.lScheduleList[j].fArcInconsistencyLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fArcInconsistencyLowerLimit;

                            // The SP limits are copied whatever bSPEnable holds, so a schedule
                            // with that feature disabled still carries its source limits.
                            tempWeld.lScheduleList[j].fSPCurrentUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPCurrentUpperLimit;
                            tempWeld.lScheduleList[j].fSPCurrentLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPCurrentLowerLimit;
                            tempWeld.lScheduleList[j].fSPVoltageUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPVoltageUpperLimit;
                            tempWeld.lScheduleList[j].fSPVoltageLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPVoltageLowerLimit;
                            tempWeld.lScheduleList[j].fSPWireSpeedUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPWireSpeedUpperLimit;
                            tempWeld.lScheduleList[j].fSPWireSpeedLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPWireSpeedLowerLimit;
                            tempWeld.lScheduleList[j].fSPGasFlowUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPGasFlowUpperLimit;
                            tempWeld.lScheduleList[j].fSPGasFlowLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fSPGasFlowLowerLimit;

                            tempWeld.lScheduleList[j].fAverageBckgndCurrentUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAverageBckgndCurrentUpperLimit;
                            tempWeld.lScheduleList[j].fAverageBckgndCurrentLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAverageBckgndCurrentLowerLimit;
                            tempWeld.lScheduleList[j].fAverageBckgndVoltageUpperLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAverageBckgndVoltageUpperLimit;
                            tempWeld.lScheduleList[j].fAverageBckgndVoltageLowerLimit = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].fAverageBckgndVoltageLowerLimit;

                            // Last field copied. Any WeldSchedule field not named in this loop
                            // keeps the value a new WeldSchedule has.
                            tempWeld.lScheduleList[j].bFalseArcTime = GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList[j].bFalseArcTime;


                            // Adds the slot for the next pass only when another source schedule
                            // follows, so no spare empty schedule is left after the last one
                            // copied.
                            if (j + 1 < GlobalVariables.lActivePartList[iIndex].lWeldList[i].lScheduleList.Count)
                            {
                                GlobalVariables.objCurrentPart.lWeldList[i].lScheduleList.Add(new WeldSchedule());
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the matched part has no welds. By this point the current part's
                    // weld list has been cleared and its scalar fields and strings copied, so this
                    // call runs against an empty weld list.
                    GeneralStatic.TemporaryWeldandSchedule();                            
                }
            }
        }

        /// <summary>
        /// Refreshes one weld of GlobalVariables.objCurrentPart, and only its first schedule, from
        /// the weld at the same position in the first entry of lActivePartList. usWeldID is used as
        /// a list index and is not matched against usWeldID fields: passing 2 copies
        /// lActivePartList[0].lWeldList[2] over objCurrentPart.lWeldList[2]. Both lists must
        /// already hold that index and a schedule at index 0, or the indexers throw
        /// ArgumentOutOfRangeException, because nothing is created here.
        /// </summary>
        public void CopyWeld_WeldScheduleFromListToCurrentPart(Int32 usTempPartID, Int32 usWeldID)
        {
            Int32 iLen;
            // Int32 because it indexes List<T>; it holds the argument unchanged.
            Int32 usWeldIndex = usWeldID;


            // Weld-level fields come first, in the same order as in CopyPartFromListToCurrentPart.
            // Here the destination Weld object is kept and overwritten rather than replaced.
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].usWeldID = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].usWeldID;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].usWeldNumber = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].usWeldNumber;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bGeneralWeldOptions = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].bGeneralWeldOptions;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bWeldResetEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].bWeldResetEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bTestEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].bTestEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].fDurationUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].fDurationLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDepositionUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].fDepositionUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDepositionLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].fDepositionLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bWeldClassID = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].bWeldClassID;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bWeldDone = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].bWeldDone;
            /// new entry for WeldName
            /// Copy weld name first
            iLen = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].sWeldName.Length;
            // Clear-then-append, so the weld name is replaced and not extended; a name that is
            // already empty skips the Remove.
            if (iLen > 0)
            {   /// Removes all previous weld name characters
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].sWeldName.Remove(0, iLen);
            }
            ///Appends the weld name to the current weld
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].sWeldName.Append(GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].sWeldName);



            // Only schedule 0 is copied. Unlike the full copy, the destination schedule already
            // exists and is overwritten in place, and schedules after index 0 are left as they
            // are.
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWeldFileNumber = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWeldFileNumber;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bSegment = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bSegment;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWeldMode = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWeldMode;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSP = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSP;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSA = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSA;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageNGA = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageNGA;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageSP = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageSP;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageSA = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageSA;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageNGA = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWarningPercentageNGA;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bSPEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bSPEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bSASensorEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bSASensorEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bSAFeatureEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bSAFeatureEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bNGAEnable = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bNGAEnable;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].usWeldStartDelayTime = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].usWeldStartDelayTime;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].usWeldEndDelayTime = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].usWeldEndDelayTime;
            // Here IsGMAW is called on the destination schedule with its own bWeldMode, which was
            // just copied from the source. The branch chosen therefore follows the source mode, as
            // it does in the full copy.
            if (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].IsGMAW(GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWeldMode))
            {
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin;

                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin;
            }
            else
            {
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit;

                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit;
                GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit;
            }
            // Fields that do not depend on the mode, copied in the same order as in the schedule
            // loop of CopyPartFromListToCurrentPart. To keep the two copies equal, a field added
            // to WeldSchedule has to be added to both.
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fWireSpeedUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fWireSpeedUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fWireSpeedLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fWireSpeedLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWireSpeedUpperLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWireSpeedUpperLimitMargin;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bWireSpeedLowerLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bWireSpeedLowerLimitMargin;
            
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fGasFlowUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fGasFlowUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fGasFlowLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fGasFlowLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bGasFlowUpperLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bGasFlowUpperLimitMargin;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bGasFlowLowerLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bGasFlowLowerLimitMargin;

            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAuxSensorUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAuxSensorUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAuxSensorLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAuxSensorLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bAuxSensorUpperLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bAuxSensorUpperLimitMargin;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bAuxSensorLowerLimitMargin = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bAuxSensorLowerLimitMargin;

            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fPIUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fPIUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fPILowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fPILowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSCFUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSCFUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSCFLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSCFLowerLimit;

            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcStabilityUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcStabilityUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcStabilityLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcStabilityLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcDisturbanceUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcDisturbanceUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcDisturbanceLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcDisturbanceLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcVariationUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcVariationUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcVariationLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcVariationLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcInconsistencyUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcInconsistencyUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fArcInconsistencyLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fArcInconsistencyLowerLimit;

            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPCurrentUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPCurrentUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPCurrentLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPCurrentLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPVoltageUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPVoltageUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPVoltageLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPVoltageLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPWireSpeedUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPWireSpeedUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPWireSpeedLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPWireSpeedLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPGasFlowUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPGasFlowUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fSPGasFlowLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fSPGasFlowLowerLimit;

            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndCurrentUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndCurrentUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndCurrentLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndCurrentLowerLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndVoltageUpperLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndVoltageUpperLimit;
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndVoltageLowerLimit = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].fAverageBckgndVoltageLowerLimit;

            // Last field. Any schedule field not listed above keeps its previous value in the
            // current part.
            GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFalseArcTime = GlobalVariables.lActivePartList[0].lWeldList[usWeldIndex].lScheduleList[0].bFalseArcTime;

        }

        /// <summary>
        /// Packs usPartID, the name, the barcode and the part-level values into a new iLength-byte
        /// array, field after field in the order written below. Welds and usPartAccessLevel are not
        /// included. Multi-byte values go through BitConverter, so their byte order is that of the
        /// machine running the code.
        /// </summary>
        public Byte[] Serialize()      // Serialize part parameter
        {
            // A new Byte array starts zeroed, which is what gives the zero padding of the text
            // slots and of the unused tail.
            Byte[] serBuffer = new Byte[iLength];              // Serialized buffer
            // Every field is placed right after the previous one; the name and the barcode each
            // fill a 20-byte slot.
            Int32 iBufferIndex = 0;
            String sPartNameDummy = null;
            String sPartBarCodeDummy = null;

            // usPartID;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.usPartID), 0, serBuffer, iBufferIndex, 2);
            // BitConverter.GetBytes of a UInt16 returns 2 bytes in the machine's byte order, as
            // BitConverter.IsLittleEndian reports it, so the reader must use the same order.
            iBufferIndex += 2;

            /// sPartName[20]
            sPartNameDummy = this.sPartName.ToString();
            // The bytes after the text stay zero up to the end of the slot.
            for (Int32 i = 0; i < sPartNameDummy.Length; i++)           /// iterate only over the length of the text string
            {
                // Casting a Char to Byte keeps only its low 8 bits, so characters above 255 lose
                // their high byte, while ASCII text maps one to one.
                serBuffer[iBufferIndex] = (Byte)sPartNameDummy[i];
                iBufferIndex++;
            }
            // Skips the rest of the 20-byte slot. For a name longer than 20 the step is negative.
            // Example: a 25-character name writes offsets 2 to 26 and leaves the index at 27; the
            // step then moves it back by 5 to 22, so the barcode overwrites the name's last 5
            // characters.
            iBufferIndex += 20 - sPartNameDummy.Length;

            /// sPartBarCode[20]
            sPartBarCodeDummy = this.sPartBarCode.ToString();
            // The barcode starts at offset 22, after the name's slot.
            for (Int32 i = 0; i < sPartBarCodeDummy.Length; i++)           /// iterate only over the length of the text string
            {
                // Same per-character cast as for the name.
                serBuffer[iBufferIndex] = (Byte)sPartBarCodeDummy[i];
                iBufferIndex++;
            }
            // Same slot arithmetic as for the name. A 25-character barcode writes offsets 22 to 46
            // and the index returns to 42, so usNumberOfWelds and the bytes after it overwrite the
            // barcode's tail.
            iBufferIndex += 20 - sPartBarCodeDummy.Length;

            // usNumberOfWelds;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.usNumberOfWelds), 0, serBuffer, iBufferIndex, 2);
            // usNumberOfWelds is at offset 42, bMode at 44, bAlarmEnable at 45, and the floats at
            // 46 through 81. That leaves 18 trailing zeros.
            iBufferIndex += 2;

            // bMode;
            serBuffer[iBufferIndex] = this.bMode;
            // Single bytes are stored directly, with no conversion.
            iBufferIndex += 1;

            // bAlarmEnable;
            serBuffer[iBufferIndex] = this.bAlarmEnable;
            iBufferIndex += 1;

            /// fOEEIdealCycleTime;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fOEEIdealCycleTime), 0, serBuffer, iBufferIndex, 4);
            // Each Single goes through BitConverter.GetBytes, which gives its 4-byte IEEE 754 form
            // in the machine's byte order.
            iBufferIndex += 4;

            /// fClampTimeUpperLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fClampTimeUpperLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fClampTimeLowerLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fClampTimeLowerLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fTotalArcTimeUpperLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fTotalArcTimeUpperLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fTotalArcTimeLowerLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fTotalArcTimeLowerLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fWireUsedUpperLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fWireUsedUpperLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fWireUsedLowerLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fWireUsedLowerLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fGasUsedUpperLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fGasUsedUpperLimit), 0, serBuffer, iBufferIndex, 4);
            iBufferIndex += 4;

            /// fGasUsedLowerLimit;
            System.Buffer.BlockCopy(BitConverter.GetBytes(this.fGasUsedLowerLimit), 0, serBuffer, iBufferIndex, 4);
            // After this step iBufferIndex is 82, inside iLength, as long as neither text field
            // was longer than 20 characters.
            iBufferIndex += 4;

            // The array is new on each call, so the caller owns it and changing it does not affect
            // this part.
            return serBuffer;
        }

        /// <summary>
        /// Builds a new PartClass from a buffer laid out like Serialize's output; this instance is
        /// neither read nor changed. Only usPartID and the 20-byte name slot, offsets 0 to 21, are
        /// read. Every other field of the result keeps the value a new PartClass has, and its weld
        /// list is empty.
        /// </summary>
        public PartClass Deserialize(Byte[] data)           // Deserialize part parameter
        {
            PartClass objPart = new PartClass();

            Int32 iBufferIndex = 0;

            // usPartID;
            objPart.usPartID = BitConverter.ToUInt16(data, iBufferIndex);
            // ToUInt16 reads data[0] and data[1] in the machine's byte order, which matches
            // Serialize run on the same machine. A buffer shorter than 2 bytes makes it throw.
            iBufferIndex += 2;

            // sPartName[20];
            objPart.sPartName.Append(GlobalVariables.cEmptyWeld);
            // A new PartClass starts with an empty name, so after appending
            // GlobalVariables.cEmptyWeld this Remove drops that value's first 20 characters.
            // StringBuilder.Remove throws ArgumentOutOfRangeException if the builder holds fewer
            // than 20 characters at this point. Any characters past the 20th stay in front of the
            // name read below.
            objPart.sPartName.Remove(0, 20);
            // Reads the whole 20-byte slot, padding included. A name serialized as "AB" comes back
            // as 'A', 'B' and 18 '\0' characters, so its Length is 20, not 2.
            for (Int32 i = 0; i < 20; i++)
            {
                // Each byte widens to a Char with the same code, 0 to 255. The post-increment
                // walks offsets 2 to 21 and leaves iBufferIndex at 22, and a buffer shorter than
                // 22 bytes throws IndexOutOfRangeException.
                objPart.sPartName.Append(((Char)data[iBufferIndex++]));
            }

            // The returned object holds copies of the values read, and the byte array itself is
            // only read, never kept.
            return objPart;
        }
    }
}
