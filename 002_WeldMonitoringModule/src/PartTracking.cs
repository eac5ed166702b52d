/*
 * Follows one part from clamp to unclamp, matching each arc against the current part's weld list
 * and turning per-weld process faults and running totals into a part error word. StartNewPart
 * resets the counters, rebuilds the joint list and sets bClampState. HandlePartTracking runs once
 * per arc: it counts the arc as a valid, ignored, extra or false-start weld and moves the active
 * weld index. HandlePartTrackingEnd then folds counts, totals and the accumulated faults into
 * iPartError and publishes it. Until StartNewPart has set bClampState, every arc longer than the
 * false-start threshold is counted as extra. Most of the state is shared through GlobalVariables:
 * the active index, usWeldNumber, sJoinStruct, lJointList and the sRTAtEIPStruct control bytes.
 */
namespace WeldMonitoringModule
{
    using System;
    using System.Data.SqlServerCe;
    using System.Text;

    /// <summary>
    /// One instance keeps the per-part counters and totals; BuildPartReport receives the instance
    /// itself, so these public fields are what the start and end reports read.
    /// </summary>
    public class PartTracking
    {
        public bool bFirstWeldDone;
        public bool bClampState;
        /// <summary>
        /// Set true at part start; nothing in this class clears it, so it stays set until something
        /// else resets it.
        /// </summary>
        public bool bJustClamped;
        /// <summary>
        /// Set true at part end and, like bJustClamped, never cleared within this class.
        /// </summary>
        public bool bJustUnClamped;
        /// <summary>
        /// Part result bits, built by CalcPartErrors and trimmed by
        /// ReCalcPartProcessErrorsBasedOnJoints at part end; only its low 16 bits are sent out as
        /// bPartResults0 and bPartResults1.
        /// </summary>
        public int iPartError;
        /// <summary>
        /// Per-weld fault bits ORed together over the whole part by DeterminePartProcessErrors; it
        /// only ever gains bits until StartNewPart zeroes it.
        /// </summary>
        public int iCumulativePartError;
        public int iPartCount;
        /// <summary>
        /// Incremented by HandlePartTracking for every arc whose duration does not exceed
        /// bWorkingFalseArcStartValue; zeroed at part start.
        /// </summary>
        public ushort usNumberOfFalseArcStarts;//Which also dictates joint validation count
        public ushort usNumberOfDurationFaults;
        public ushort usNumberOfProcessFaults;
        public ushort usNumberOfProcessWarnings;
        /// <summary>
        /// Incremented for arcs that took no slot in the weld list: arcs with no clamp, arcs after
        /// an unmatched weld number selection, and arcs beyond the expected count on a non-join
        /// weld.
        /// </summary>
        public ushort usNumberOfExtraWelds;
        /// <summary>
        /// Incremented for arcs that arrive with bIgnoreWeld set; those arcs add nothing to the
        /// part totals.
        /// </summary>
        public ushort usNumberOfIgnoredWelds;
        /// <summary>
        /// HandlePartTracking raises it for every arc past the false-start threshold, then lowers
        /// it again for ignored, extra and repeated arcs, so at part end it counts only arcs that
        /// took a weld slot. Each decrement is guarded so the ushort never wraps below zero.
        /// </summary>
        public ushort usNumberOfValidPartTrackingWelds;
        /// <summary>
        /// Copied from usNumberOfWelds at part start; it is the upper bound for the active weld
        /// index and the target count in CalcPartErrors.
        /// </summary>
        public ushort usWorkingNumberOfWeldsExpected;
        /// <summary>
        /// Raw sum of uiArcDuration over the part; CalcPartErrors divides it by 10 before comparing
        /// it with the arc time limits.
        /// </summary>
        public float fTotalArcTime;//added for computing total arc time
        public float fTotalWire;
        public float fTotalGas;
        public float fTotalPower;
        /// <summary>
        /// Receives fClampTime when the part ends, so it still holds the finished part's value
        /// after the next StartNewPart zeroes fClampTime.
        /// </summary>
        public float fClampTimeNow;
        /// <summary>
        /// Zeroed at part start and compared with the clamp time limits at part end; no code in
        /// this class adds to it.
        /// </summary>
        public float fClampTime;
        /// <summary>
        /// Set false when a weld number selection matches no weld; the next arc is then counted as
        /// extra. Reset to true by ExtractNextWeldInfo.
        /// </summary>
        public bool bWeldNumberFound;//join logic related
        /// <summary>
        /// True after an arc that moved the active index; ExtractNextWeldInfo then reloads
        /// usWeldNumber from the new index.
        /// </summary>
        private bool bIncrementNextWeld;
        /// <summary>
        /// StartNewPart inserts cEmptyWeld at its front at each part start.
        /// </summary>
        private StringBuilder sPartErrorString = new StringBuilder(20);
        /// <summary>
        /// Sends the start and end part reports and the state messages from StartNewPart; the
        /// fault-state message at part end goes through Program.objARClientMessageHandler instead.
        /// </summary>
        private ARClientMessageHandler objPT_ARClientMessageHandler = new ARClientMessageHandler();

        /// <summary>
        /// Sets idle part state and also writes to shared configuration: it forces operational mode
        /// 4 and turns part tracking on. bWeldNumberFound starts true so the first arc is not
        /// treated as an unmatched selection.
        /// </summary>
        public PartTracking()
        {
            this.bClampState = false;
            this.bJustClamped = false;
            this.bJustUnClamped = false;
            this.bFirstWeldDone = false;
            this.iPartError = 0;
            this.iCumulativePartError = 0;
            this.iPartCount = 0;
            this.bWeldNumberFound = true;
            GlobalVariables.usActiveWeldIndex = 0;
            this.usNumberOfValidPartTrackingWelds = 0;
            this.usWorkingNumberOfWeldsExpected = 0;
            // In mode 4, HandlePartTracking does not match arcs against the weld list; it just
            // increments usWeldNumber per arc, and CalcPartErrors skips the weld count checks.
            GlobalVariables.objActiveGeneralTable.bOperationalMode = 4;
            GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable = 1;
        }

        /// <summary>
        /// Begins a part, but only when the capability level is not 0xff, the mode is 3 or 4, part
        /// tracking is enabled and operator access is granted. When the part's weld count matches
        /// its weld list, all counters, totals and fault words are reset, the joint list is
        /// rebuilt, the clamp state is set and the start is announced to the networks. Otherwise it
        /// only resets to a single joint with weld number 1 and leaves bClampState as it was.
        /// </summary>
        public void StartNewPart()
        {
            bool bAllSpaces;
            byte bControl;
            byte bMask;
            byte bWeldFileNumber;
            // The same 0xff capability check guards HandlePartTrackingEnd, so at that level
            // neither a part start nor a part end is processed.
            if (GlobalVariables.iCapabilityLevel != 0xff)
            {
                GeneralStatic.DebugMessageUsers();
                if ((GlobalVariables.objActiveGeneralTable.bOperationalMode == 3) || (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4))
                {
                    if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1)
                    {
                        // The current part is loaded before the access check, so a refused start
                        // still replaces objCurrentPart while the counters from the previous part
                        // stay as they were.
                        GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                        // On refusal the method returns before anything is reset or sent.
                        if (!GeneralStatic.PartStartOperatorAccess())
                        {
                            return;
                        }
                        // Both minor states are zeroed and then announced, so the trigger-disable
                        // and fault states are cleared before welding starts.
                        GlobalVariables.bTriggerDisableMinorState = 0;
                        GlobalVariables.bFaultMinorState = 0;
                        this.objPT_ARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
                        this.objPT_ARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.FaultState, GlobalVariables.bFaultMinorState);
                        // The per-weld loops below index lWeldList up to usNumberOfWelds, so they
                        // run only when the declared count and the list length agree.
                        if (GlobalVariables.objCurrentPart.usNumberOfWelds == GlobalVariables.objCurrentPart.lWeldList.Count)
                        {

                            int i;
                            // One joint per weld, in the same order, so lJointList[i] belongs to
                            // lWeldList[i]; ReCalcPartProcessErrorsBasedOnJoints checks that the
                            // two counts still match before reading the joints.
                            GlobalVariables.lJointList.Clear();
                            for (i = 0; i < GlobalVariables.objCurrentPart.usNumberOfWelds; i++)
                            {
                                JointClass item = new JointClass();
                                item.usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[i].usWeldNumber;
                                GlobalVariables.lJointList.Add(item);
                                // A nonzero class ID means the weld takes its first schedule from
                                // the active weld class list instead of its own stored values.
                                if (GlobalVariables.objCurrentPart.lWeldList[i].bWeldClassID != 0)
                                {
                                    this.CopyWeldClassToWeldSchedule(i);
                                }
                            }
                            GlobalVariables.objFaultReporting.EnableTorch();
                            // From here on, HandlePartTracking matches arcs against the weld list
                            // instead of counting every arc as extra.
                            this.bClampState = true;
                            this.usWorkingNumberOfWeldsExpected = GlobalVariables.objCurrentPart.usNumberOfWelds;
                            this.usNumberOfValidPartTrackingWelds = 0;
                            this.usNumberOfDurationFaults = 0;
                            this.usNumberOfExtraWelds = 0;
                            this.usNumberOfFalseArcStarts = 0;
                            this.usNumberOfProcessFaults = 0;
                            this.usNumberOfProcessWarnings = 0;
                            GlobalVariables.usActiveWeldIndex = 0;
                            // usWeldNumber starts at the first weld's number; later arcs move it
                            // through ExtractNextWeldInfo or the number selection method.
                            GlobalVariables.usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber;
                            this.bIncrementNextWeld = false;
                            GlobalVariables.sJoinStruct.bJoinOn = false;
                            // Bit 2 of bGeneralWeldOptions marks a join weld. bJoinOn is cleared
                            // only here at part start; the extract methods can only set it.
                            if ((GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bGeneralWeldOptions & 2) != 0)
                            {
                                GlobalVariables.sJoinStruct.bJoinOn = true;
                            }
                            GlobalVariables.sJoinStruct.iCurrentWeldIndex = 0;
                            GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex = 0;
                            this.fTotalArcTime = 0;
                            this.fClampTime = 0;
                            this.fTotalWire = 0f;
                            this.fTotalGas = 0f;
                            this.fTotalPower = 0f;
                            this.iPartError = 0;
                            // Sent after iPartError is zeroed, so the result reported at part
                            // start carries no error bits.
                            Program.dNet1.ReportPartResult();
                            this.iCumulativePartError = 0;
                            this.sPartErrorString.Insert(0, GlobalVariables.cEmptyWeld);
                            // Each weld's bWeldDone is cleared so that the repeat-arc check in
                            // HandlePartTracking treats the first arc on each weld as new.
                            for (i = 0; i < this.usWorkingNumberOfWeldsExpected; i++)
                            {
                                GlobalVariables.objCurrentPart.lWeldList[i].bWeldDone = 0;
                            }
                            GlobalVariables.objTotalsSinceLastReset.fPartCount++;
                            // Bit 0x20 picks the part name source: the part definition, or the
                            // received ASCII buffer. In the second case the old name is kept when
                            // the buffer is all spaces.
                            if ((GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings & 0x20) != 0)
                            {
                                for (i = 0; i < 20; i++)
                                {
                                    GlobalVariables.sActivePartName[i] = GlobalVariables.objCurrentPart.sPartName[i];
                                }
                            }
                            else
                            {
                                bAllSpaces = true;
                                // The loop checks 32 bytes against the space character (0x20), but
                                // only the first 20 are copied into the name.
                                for (i = 0; i < 0x20; i++)
                                {
                                    if (GlobalVariables.bEIPtRTA_ASCIIString[i] != 0x20)
                                    {
                                        bAllSpaces = false;
                                        break;
                                    }
                                }
                                if (!bAllSpaces)
                                {
                                    for (i = 0; i < 20; i++)
                                    {
                                        GlobalVariables.sActivePartName[i] = (char)GlobalVariables.bEIPtRTA_ASCIIString[i];
                                    }
                                }
                            }
                            // Clears the live process fault words so the first arc of the new part
                            // does not inherit bits from the last arc of the previous one.
                            GlobalVariables.objWeldProcess.usProcessFault = 0;
                            GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                            // Report type 0 is the part start report; HandlePartTrackingEnd sends
                            // type 1.
                            this.objPT_ARClientMessageHandler.BuildPartReport(0, this);
                            this.bJustClamped = true;
                            GlobalVariables.bPTScreenToggle = true;
                            GlobalVariables.bPartTrackingDisplayState = 0;
                            // ORs bit 2 into the stack light byte; HandlePartTrackingEnd clears
                            // the same bit with & -3.
                            GlobalVariables.bMWCIStackLight = (byte)(GlobalVariables.bMWCIStackLight | 2);
                            Program.objMWCI.BuildMWCIStackLightState(GlobalVariables.bMWCIStackLight);
                            bWeldFileNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0].bWeldFileNumber;
                            // Only weld file numbers 1 to 0x62 (98) are sent; 0 or anything above
                            // leaves the weld file number on the network unchanged.
                            if ((bWeldFileNumber >= 1) && (bWeldFileNumber <= 0x62))
                            {
                                Program.dNet1.SendWeldFileNumber();
                            }
                            // The false-start threshold is latched once per part, so changing the
                            // table during a part does not change how that part's arcs are
                            // classed.
                            GlobalVariables.bWorkingFalseArcStartValue = GlobalVariables.objActivePartGeneralTable.bFalseArcStartValue;
                            DebugMessage.DebugMsg("WMM:Part Start\r\n");
                            // Control byte 0 gets bit 8 set and bits 0x10 and 0x20 cleared; then
                            // byte 1 loses 4 and 8, and byte 0 loses 2 and 4. Example: byte 0 at
                            // 0x3F becomes 0x3F, then 0x2F, then 0x0F, then 0x0D and finally 0x09.
                            // Part end later sets 0x10 and clears 8.
                            bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 8);
                            bMask = 0x10;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            bMask = 0x20;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                            bControl = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                            bMask = 4;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            bMask = 8;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            GlobalVariables.sRTAtEIPStruct.bControlByte1 = bControl;
                            bControl = GlobalVariables.sRTAtEIPStruct.bControlByte0;
                            bMask = 2;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            bMask = 4;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                            // Part IDs above 255 wrap when cast to a byte.
                            GlobalVariables.sRTAtEIPStruct.bPartID = (byte)GlobalVariables.usCurrentPartID;
                            Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                            Program.objRTA460MessageHandler.RTA_ClearPartFaults();
                            Program.objRTA460MessageHandler.RTA_TransferBarCode();
                            // The message is built last so it carries the control bytes, part ID
                            // and cleared faults set above.
                            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                        }
                        else
                        {
                            // Mismatch path: the joint list holds a single joint numbered 1 and
                            // the indexes reset. bClampState is not set here, so arcs keep being
                            // counted as extra.
                            GlobalVariables.lJointList.Clear();
                            JointClass joint = new JointClass();
                            joint.usWeldNumber = 1;
                            GlobalVariables.lJointList.Add(joint);
                            GlobalVariables.usActiveWeldIndex = 0;
                            GlobalVariables.sJoinStruct.iCurrentWeldIndex = 0;
                            GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends the current part under the same capability, enable and operator access checks as
        /// the start. The order of steps matters: CalcPartErrors sets the error bits,
        /// ReCalcPartProcessErrorsBasedOnJoints may then clear bits 4 and 0x400, and only after
        /// that are the result reported, the part counted and the control bytes and results
        /// published.
        /// </summary>
        public void HandlePartTrackingEnd()
        {
            if ((GlobalVariables.iCapabilityLevel != 0xff) && ((GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1) && GeneralStatic.PartStartOperatorAccess()))
            {
                this.bJustUnClamped = true;
                GlobalVariables.bPTScreenToggle = true;
                GlobalVariables.bPartTrackingDisplayState = 0;
                // -3 is every bit except 2, so this clears only the stack light bit that
                // StartNewPart set.
                GlobalVariables.bMWCIStackLight = (byte)(GlobalVariables.bMWCIStackLight & -3);
                Program.objMWCI.BuildMWCIStackLightState(GlobalVariables.bMWCIStackLight);
                this.CalcPartErrors();
                // Must run after CalcPartErrors, because it can only clear bits 4 and 0x400 that
                // CalcPartErrors has already set.
                this.ReCalcPartProcessErrorsBasedOnJoints();
                GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.continuum_message;
                GlobalVariables.objFaultReporting.HandleTorchControl(1, 0, GlobalVariables.eTorchDisableStatus);
                // Reports the final iPartError, now that both error passes have run.
                Program.dNet1.ReportPartResult();
                this.iPartCount++;
                // Clearing the clamp state makes any later arc count as extra until the next
                // StartNewPart.
                this.bClampState = false;
                this.fClampTimeNow = this.fClampTime;//For the last part
                DebugMessage.DebugMsg("WMM:Part End \r\n");
                this.objPT_ARClientMessageHandler.BuildPartReport(1, this);
                // Sets 0x10 and clears 8, the reverse of the part start pattern; 0x20, which part
                // start cleared, is set only if the part has any error bit.
                byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 0x10);
                byte bMask = 8;
                bMask = (byte)~bMask;
                bControl = (byte)(bControl & bMask);
                if (this.iPartError != 0)
                {
                    bControl |= 0x20;
                    // Bit 2 of the fault minor state is ORed in and the state message is sent;
                    // StartNewPart zeroes it at the next start.
                    GlobalVariables.bFaultMinorState = (byte)(GlobalVariables.bFaultMinorState | 2);
                    Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.FaultState, GlobalVariables.bFaultMinorState);
                }
                GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                // Splits the error word into low and high bytes. Example: 0x405 gives
                // bPartResults0 = 0x05 and bPartResults1 = 0x04. The highest bit set by this class
                // is 0x400, so all of them fit.
                GlobalVariables.sRTAtEIPStruct.bPartResults0 = (byte)this.iPartError;
                GlobalVariables.sRTAtEIPStruct.bPartResults1 = (byte)(this.iPartError >> 8);
                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            }
        }

        /// <summary>
        /// Classifies one finished arc. An arc no longer than the latched threshold is a false
        /// start. An arc without a clamp, with bIgnoreWeld set, after an unmatched number selection
        /// or beyond the expected count on a non-join weld is extra or ignored, and its live fault
        /// words are zeroed. Any other arc is analysed into iCumulativePartError, may move the
        /// active weld index, and is added to the totals. Each rejection branch stores its own
        /// distinct value in iWorkingWeldNumber and sends a weld result.
        /// </summary>
        public void HandlePartTracking()
        {
            if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1)
            {
                // Defaults the reported weld number to the current one; the rejection branches
                // overwrite it.
                GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                // The comparison is strict: with a threshold of 5, an arc of exactly 5 is still a
                // false start.
                if (GlobalVariables.objWeldProcess.uiArcDuration > GlobalVariables.bWorkingFalseArcStartValue)
                {
                    // Incremented first for any real arc; the ignored, unmatched, repeat and
                    // over-count branches take it back, each guarded against going below zero.
                    this.usNumberOfValidPartTrackingWelds++;
                    if (this.bClampState)
                    {
                        // Mode 4 has no weld list matching: the arc is analysed and totalled, and
                        // the method returns without sending a weld result. iWorkingWeldNumber was
                        // captured above, so it holds the number before this increment.
                        if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4)
                        {
                            GlobalVariables.usWeldNumber++; //This increments as soon as the Arc is detected
                            this.DeterminePartProcessErrors();
                            this.CalcPartParameters();
                            return;
                        }

                        // An ignored arc has its fault words zeroed and skips CalcPartParameters,
                        // so it affects neither iCumulativePartError nor the part totals.
                        if (GlobalVariables.objWeldProcess.bIgnoreWeld)
                        {
                            this.bIncrementNextWeld = false;
                            GlobalVariables.objWeldProcess.usProcessFault = 0;
                            GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                            if (this.usNumberOfValidPartTrackingWelds != 0)
                            {
                                this.usNumberOfValidPartTrackingWelds--;
                            }
                            this.usNumberOfIgnoredWelds++;
                            GlobalVariables.iWorkingWeldNumber = 0xfffd;
                            // Per-weld result pattern used by every rejection branch: bit 2 of
                            // control byte 0 is set and bit 4 cleared, then the weld faults are
                            // cleared before the message is built.
                            byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 2);
                            byte bMask = 4;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                            Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                            Program.dNet1.ReportWeldResult();
                        }
                        else if (!this.bWeldNumberFound)
                        {
                            this.bIncrementNextWeld = false;
                            GlobalVariables.objWeldProcess.usProcessFault = 0;
                            GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                            GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                            this.usNumberOfExtraWelds++;
                            if (this.usNumberOfValidPartTrackingWelds != 0)
                            {
                                this.usNumberOfValidPartTrackingWelds--;
                            }
                            GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                            byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 2);
                            byte bMask = 4;
                            bMask = (byte)~bMask;
                            bControl = (byte)(bControl & bMask);
                            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                            Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                            Program.dNet1.ReportWeldResult();
                        }
                        else
                        {
                            // Set when the done-weld check below has fully handled the arc, so the
                            // count-based branches are skipped.
                            bool bWeldHandled = false;
                            // The done-weld check is made only while the valid count is within the
                            // expected count; above it, the arc goes straight to the over-count
                            // branches.
                            if (this.usNumberOfValidPartTrackingWelds <= this.usWorkingNumberOfWeldsExpected)
                            {
                                // A second arc on a weld already marked done. For a join weld it
                                // is absorbed. Otherwise it is still analysed, and then the index
                                // advances.
                                if (GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bWeldDone == 1)
                                {
                                    // On a join weld the mask 0xf3ff clears bits 0x400 and 0x800
                                    // of the process fault, and the arc is not analysed. Example:
                                    // 0x0C01 becomes 0x0001.
                                    if (GlobalVariables.sJoinStruct.bJoinOn)
                                    {
                                        GlobalVariables.objWeldProcess.usProcessFault = (ushort)(GlobalVariables.objWeldProcess.usProcessFault & 0xf3ff);
                                        GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;//Proceed to next welder as if nothing happened
                                        // Only the RESYNCH button command moves the join on to the next
                                        // weld. Any other value keeps the index.
                                        if (GlobalVariables.sJoinStruct.iButtonCommand == GlobalVariables.BUTTON_REPORT_RESYNCH)
                                        {
                                            this.bIncrementNextWeld = true;
                                            this.IncrementWeldFoundIndexForNonJoints();
                                        }
                                        else
                                        {
                                            this.bIncrementNextWeld = false;
                                        }
                                        // A repeated arc on a join weld takes no extra slot, so
                                        // the valid count is brought back to its value before this
                                        // arc.
                                        if (this.usNumberOfValidPartTrackingWelds != 0)
                                        {
                                            this.usNumberOfValidPartTrackingWelds--;
                                        }
                                        GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                                        bWeldHandled = true;
                                        // The repeated join arc is still added to the arc time,
                                        // wire, gas and power totals.
                                        this.CalcPartParameters();
                                    }
                                    else
                                    {
                                        // A non-join weld that is already done is analysed and the
                                        // index moves on, but the valid count is lowered so the
                                        // repeat does not use up a slot.
                                        this.bIncrementNextWeld = true;
                                        this.DeterminePartProcessErrors();
                                        this.IncrementWeldFoundIndex();
                                        GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                                        if (this.usNumberOfValidPartTrackingWelds != 0)
                                        {
                                            this.usNumberOfValidPartTrackingWelds--;
                                        }
                                        this.CalcPartParameters();
                                        bWeldHandled = true;
                                    }
                                }
                                else
                                {
                                    // First arc on this weld: it is marked done and any pending
                                    // button command is cleared. The arc then goes on to the
                                    // count-based branches below.
                                    GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bWeldDone = 1;
                                    GlobalVariables.sJoinStruct.iButtonCommand = 0;
                                }
                            }
                            if (!bWeldHandled)
                            {
                                // Example with 3 expected welds: the arcs that make the count 1
                                // and 2 are analysed and move the index to 1 and then 2. The third
                                // arc makes it 3, which takes the equal branch: analysed, but the
                                // index stays on the last weld.
                                if (this.usNumberOfValidPartTrackingWelds < this.usWorkingNumberOfWeldsExpected)
                                {
                                    this.bIncrementNextWeld = true;
                                    this.DeterminePartProcessErrors();
                                    this.IncrementWeldFoundIndex();
                                    GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                                    this.CalcPartParameters();
                                }
                                else if (this.usNumberOfValidPartTrackingWelds == this.usWorkingNumberOfWeldsExpected)
                                {
                                    this.bIncrementNextWeld = false;
                                    GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                                    this.DeterminePartProcessErrors();
                                    this.CalcPartParameters();
                                }
                                else if (GlobalVariables.sJoinStruct.bJoinOn)
                                {
                                    GlobalVariables.objWeldProcess.usProcessFault = (ushort)(GlobalVariables.objWeldProcess.usProcessFault & 0xf3ff);
                                    GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;//Proceed to next welder as if nothing happened
                                    if (GlobalVariables.sJoinStruct.iButtonCommand == GlobalVariables.BUTTON_REPORT_RESYNCH)
                                    {
                                        this.bIncrementNextWeld = true;
                                        this.IncrementWeldFoundIndexForNonJoints();
                                    }
                                    else
                                    {
                                        this.bIncrementNextWeld = false;
                                    }
                                    if (this.usNumberOfValidPartTrackingWelds != 0)
                                    {
                                        this.usNumberOfValidPartTrackingWelds--;
                                    }
                                    GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
                                    this.CalcPartParameters();
                                }
                                else
                                {
                                    // An over-count arc on a non-join weld is extra. Unlike the
                                    // ignored and unmatched branches, its duration is still added
                                    // to the totals.
                                    this.bIncrementNextWeld = false;
                                    GlobalVariables.objWeldProcess.usProcessFault = 0;
                                    GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                                    GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                                    GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                                    this.usNumberOfExtraWelds++;
                                    if (this.usNumberOfValidPartTrackingWelds != 0)
                                    {
                                        this.usNumberOfValidPartTrackingWelds--;
                                    }
                                    GlobalVariables.iWorkingWeldNumber = 0xfffe;
                                    this.CalcPartParameters();
                                    byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 2);
                                    byte bMask = 4;
                                    bMask = (byte)~bMask;
                                    bControl = (byte)(bControl & bMask);
                                    GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                                    Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                                    Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                                    Program.dNet1.ReportWeldResult();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Arc while no part is clamped: it counts as extra, adds no totals and
                        // sends a weld result.
                        this.bIncrementNextWeld = false;
                        GlobalVariables.objWeldProcess.usProcessFault = 0;
                        GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                        GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                        GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                        this.usNumberOfExtraWelds++;
                        GlobalVariables.iWorkingWeldNumber = 0xfffc;
                        byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 2);
                        byte bMask = 4;
                        bMask = (byte)~bMask;
                        bControl = (byte)(bControl & bMask);
                        GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                        Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                        Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                        Program.dNet1.ReportWeldResult();
                    }
                }
                else
                {
                    // False start: it counts toward usNumberOfFalseArcStarts and its fault words
                    // are zeroed, but CalcPartParameters still adds its short duration to the
                    // totals.
                    this.bIncrementNextWeld = false;
                    GlobalVariables.objWeldProcess.usProcessFault = 0;
                    GlobalVariables.objWeldProcess.usSAProcessFault = 0;
                    GlobalVariables.objWeldProcess.bSPProcessFault = 0;
                    GlobalVariables.objWeldProcess.bSPProcessFault2 = 0;
                    this.usNumberOfFalseArcStarts++;
                    GlobalVariables.iWorkingWeldNumber = 0xffff;
                    this.CalcPartParameters();
                    byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | 2);
                    byte bMask = 4;
                    bMask = (byte)~bMask;
                    bControl = (byte)(bControl & bMask);
                    GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                    Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                    Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                    Program.dNet1.ReportWeldResult();
                }
            }
        }

        /// <summary>
        /// Refreshes the join state for the current index. bJoinOn is only ever set here, never
        /// cleared, and it is reset only at part start.
        /// </summary>
        public void ExtractNextWeldInfo()
        {
            // Every call resets bWeldNumberFound to true, so an earlier unmatched number selection
            // applies only until this runs.
            if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1)
            {
                this.bWeldNumberFound = true;
                GlobalVariables.sJoinStruct.iCurrentWeldIndex = GlobalVariables.usActiveWeldIndex;
                if ((GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bGeneralWeldOptions & 2) != 0)
                {
                    GlobalVariables.sJoinStruct.bJoinOn = true;
                }
                // In mode 4, usWeldNumber is a free-running counter incremented by
                // HandlePartTracking, so it is reloaded from the list only outside mode 4, and
                // only after an arc that moved the index.
                if ((GlobalVariables.objActiveGeneralTable.bOperationalMode != 4) && this.bIncrementNextWeld)
                {
                    GlobalVariables.usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber;
                }
            }
        }

        /// <summary>
        /// Linear search for the first weld whose number equals the selection; on a match the
        /// active index, the join index and usWeldNumber move to it. Example: numbers 10, 20, 30
        /// and a selection of 20 give index 1. With no match, the index and number stay put and
        /// bWeldNumberFound is false.
        /// </summary>
        public void ExtractNextWeldInfoBasedOnWeldNumber(int iWeldNumSelection)
        {
            int i;
            // In mode 4 the selection is ignored entirely, because arcs are not matched against
            // the list in that mode.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode != 4)
            {
                if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1)
                {
                    // Cleared before the search so that a selection not in the list is seen as
                    // unmatched by HandlePartTracking.
                    this.bWeldNumberFound = false;
                    for (i = 0; i < GlobalVariables.objCurrentPart.usNumberOfWelds; i++)
                    {
                        if (iWeldNumSelection == GlobalVariables.objCurrentPart.lWeldList[i].usWeldNumber)
                        {
                            this.bWeldNumberFound = true;
                            GlobalVariables.usActiveWeldIndex = (ushort)i;
                            GlobalVariables.sJoinStruct.iCurrentWeldIndex = (ushort)i;
                            if ((GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bGeneralWeldOptions & 2) != 0)
                            {
                                GlobalVariables.sJoinStruct.bJoinOn = true;
                            }
                            GlobalVariables.usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber;
                            break;
                        }
                    }
                    // With tracking enabled the method returns here, so the search below runs only
                    // when tracking is disabled.
                    return;
                }
                // Same search as above, but without setting bJoinOn for a join weld.
                this.bWeldNumberFound = false;
                for (i = 0; i < GlobalVariables.objCurrentPart.usNumberOfWelds; i++)
                {
                    if (iWeldNumSelection == GlobalVariables.objCurrentPart.lWeldList[i].usWeldNumber)
                    {
                        this.bWeldNumberFound = true;
                        GlobalVariables.usActiveWeldIndex = (ushort)i;
                        GlobalVariables.sJoinStruct.iCurrentWeldIndex = (ushort)i;
                        GlobalVariables.usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Advances the active index by one unless the current weld is a join weld; a join weld
        /// stays active until a RESYNCH moves it through IncrementWeldFoundIndexForNonJoints. The
        /// index never passes the last expected weld: with 3 expected, index 2 goes to 3 and is
        /// clamped back to 2.
        /// </summary>
        public void IncrementWeldFoundIndex()
        {
            if ((GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bGeneralWeldOptions & 2) == 0)
            {
                // Both activity flags are cleared only when the index actually moves on.
                GlobalVariables.bWeldActivityBetweenRESYNCH = false;
                GlobalVariables.bWeldActivityBetweenJOIN_NEXT = false;
                if (GlobalVariables.usActiveWeldIndex >= this.usWorkingNumberOfWeldsExpected)
                {
                    GlobalVariables.usActiveWeldIndex = (ushort)(this.usWorkingNumberOfWeldsExpected - 1);
                }
                else
                {
                    GlobalVariables.usActiveWeldIndex++;
                    if (GlobalVariables.usActiveWeldIndex >= this.usWorkingNumberOfWeldsExpected)
                    {
                        GlobalVariables.usActiveWeldIndex = (ushort)(this.usWorkingNumberOfWeldsExpected - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Same advance and clamp as IncrementWeldFoundIndex but without the join check, so
        /// HandlePartTracking uses it to move past a join weld on a RESYNCH command.
        /// </summary>
        public void IncrementWeldFoundIndexForNonJoints()
        {
            GlobalVariables.bWeldActivityBetweenRESYNCH = false;
            GlobalVariables.bWeldActivityBetweenJOIN_NEXT = false;
            if (GlobalVariables.usActiveWeldIndex >= this.usWorkingNumberOfWeldsExpected)
            {
                GlobalVariables.usActiveWeldIndex = (ushort)(this.usWorkingNumberOfWeldsExpected - 1);
            }
            else
            {
                GlobalVariables.usActiveWeldIndex++;
                if (GlobalVariables.usActiveWeldIndex >= this.usWorkingNumberOfWeldsExpected)
                {
                    GlobalVariables.usActiveWeldIndex = (ushort)(this.usWorkingNumberOfWeldsExpected - 1);
                }
            }
        }

        /// <summary>
        /// Adds one arc to the part totals. Wire is average speed times duration over 600, gas is
        /// average flow times duration over 36000, and power is power input times duration with no
        /// scaling. Example: speed 300 and duration 20 add 10 to fTotalWire; flow 30 and duration
        /// 20 add about 0.0167 to fTotalGas.
        /// </summary>
        public void CalcPartParameters()
        {
            float fArcDuration = GlobalVariables.objWeldProcess.uiArcDuration;
            this.fTotalArcTime += fArcDuration;
            this.fTotalWire += (GlobalVariables.objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage * fArcDuration) / 600f;
            this.fTotalGas += (GlobalVariables.objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage * fArcDuration) / 36000f;
            this.fTotalPower += GlobalVariables.objWeldProcess.fPowerInput * fArcDuration;
        }

        /// <summary>
        /// Sets part error bits at part end; mode 1 skips all of them. The weld count checks are
        /// skipped in mode 4, where arcs are not matched to the list. The other checks map the
        /// cumulative fault bits and the arc time, clamp time and wire totals onto iPartError, each
        /// behind its own disable or alarm-enable bit.
        /// </summary>
        private void CalcPartErrors()
        {
            if ((GlobalVariables.objActiveGeneralTable.bOperationalMode != 1))
            {
                if (GlobalVariables.objActiveGeneralTable.bOperationalMode != 4)
                {
                    // Bit 1 means fewer valid welds than expected, unless disable bit 8 is set.
                    // Example: 3 valid of 4 expected sets it.
                    if (((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 8) == 0) && (this.usNumberOfValidPartTrackingWelds < this.usWorkingNumberOfWeldsExpected))
                    {
                        this.iPartError |= 1;
                    }
                    // Bit 8 means more arcs than expected, counting extras too. It is checked only
                    // when bit 1 of the part's bMode is set and disable bit 0x10 is clear.
                    // Example: 4 valid plus 1 extra against 4 expected gives 5 > 4.
                    if (((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 0x10) == 0) && ((GlobalVariables.objCurrentPart.bMode & 1) != 0) && ((this.usNumberOfValidPartTrackingWelds + this.usNumberOfExtraWelds) > this.usWorkingNumberOfWeldsExpected))
                    {
                        this.iPartError |= 8;
                    }
                }

                // Cumulative bits 4 or 8 (live SP or other process faults) become part bit 2.
                if (((this.iCumulativePartError & 4) != 0) || ((this.iCumulativePartError & 8) != 0))
                {
                    this.iPartError |= 2;
                }

                // Cumulative bits 0x10 or 0x20 (bSPProcessFault2 bits) become part bit 0x400; the
                // joint pass may clear it again.
                if (((this.iCumulativePartError & 0x10) != 0) || ((this.iCumulativePartError & 0x20) != 0))
                {
                    this.iPartError |= 0x400;
                }

                // Cumulative bits 1 or 2 (process fault bits 0x400 or 0x800) become part bit 4,
                // unless disable bit 0x20 is set; the joint pass may clear it again.
                if (((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 0x20) == 0))
                {
                    if (((this.iCumulativePartError & 1) != 0) || ((this.iCumulativePartError & 2) != 0))
                    { 
                        this.iPartError |= 4;
                    }
                }

                // part performance analysis
                if ((GlobalVariables.objCurrentPart.bAlarmEnable & 2) != 0)
                {
                    // The total is divided by 10 before the comparison: a total of 1234 is
                    // compared as 123.4. Both checks are strict, so a value equal to a limit
                    // passes.
                    if ((this.fTotalArcTime / 10f) > GlobalVariables.objCurrentPart.fTotalArcTimeUpperLimit)
                    {
                        this.iPartError |= 0x80;
                    }
                    if ((this.fTotalArcTime / 10f) < GlobalVariables.objCurrentPart.fTotalArcTimeLowerLimit)
                    {
                        this.iPartError |= 0x40;
                    }
                }

                if ((GlobalVariables.objCurrentPart.bAlarmEnable & 1) != 0)
                {
                    // Bit 0x20 is above the clamp time upper limit, bit 0x10 below the lower
                    // limit; strict comparisons, only when alarm-enable bit 1 is set.
                    if (this.fClampTime > GlobalVariables.objCurrentPart.fClampTimeUpperLimit)
                    {
                        this.iPartError |= 0x20;
                    }

                    if (this.fClampTime < GlobalVariables.objCurrentPart.fClampTimeLowerLimit)
                    {
                        this.iPartError |= 0x10;
                    }
                }

                if ((GlobalVariables.objCurrentPart.bAlarmEnable & 4) != 0)
                {
                    // Bit 0x200 is above the wire upper limit and 0x100 below the lower limit,
                    // compared against the fTotalWire sum from CalcPartParameters.
                    if (this.fTotalWire > GlobalVariables.objCurrentPart.fWireUsedUpperLimit)
                    {
                        this.iPartError |= 0x200;
                    }
                    if (this.fTotalWire < GlobalVariables.objCurrentPart.fWireUsedLowerLimit)
                    {
                        this.iPartError |= 0x100;
                    }
                }
            }
        }

        // Part Process Faults
        private void ReCalcPartProcessErrorsBasedOnJoints()
        {
            // ORs the process fault and second SP fault of every joint. Part bit 4 is kept only if
            // some joint has 0x400 or 0x800, and bit 0x400 only if some joint has SP bit 1 or 2.
            // This pass only removes bits CalcPartErrors set and never adds any. If the joint list
            // no longer matches the weld count, the bits are left as they are.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode != 1)
            {
                int iJointProcessFaults = 0;
                int iJointSPProcessFaults2 = 0;
                if (GlobalVariables.objCurrentPart.usNumberOfWelds != GlobalVariables.lJointList.Count)
                {
                    return;
                }
                for (int i = 0; i < GlobalVariables.objCurrentPart.usNumberOfWelds; i++)
                {
                    iJointProcessFaults |= GlobalVariables.lJointList[i].usProcessFault;
                    iJointSPProcessFaults2 |= GlobalVariables.lJointList[i].bSPProcessFault2;
                }
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 0x20) == 0)
                {
                    bool bFault800 = false;
                    bool bFault400 = false;
                    if ((iJointProcessFaults & 0x800) != 0)
                    {
                        bFault800 = true;
                    }
                    if ((iJointProcessFaults & 0x400) != 0)
                    {
                        bFault400 = true;
                    }
                    if (!bFault400 && !bFault800)
                    {
                        // -5 is every bit except 4, so only the process fault part bit is cleared.
                        this.iPartError &= -5;
                    }
                }

                // Disable bit 1 leaves part bit 0x400 as CalcPartErrors set it.
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) != 0)
                {
                    return;
                }
                {
                    bool bSPFault2Bit1 = false;
                    bool bSPFault2Bit0 = false;
                    if ((iJointSPProcessFaults2 & 2) != 0)
                    {
                        bSPFault2Bit1 = true;
                    }
                    if ((iJointSPProcessFaults2 & 1) != 0)
                    {
                        bSPFault2Bit0 = true;
                    }
                    if (!bSPFault2Bit0 && !bSPFault2Bit1)
                    {
                        // -1025 is every bit except 0x400.
                        this.iPartError &= -1025;
                    }
                }
            }
        }

        /// <summary>
        /// ORs the live fault words of the arc just finished into iCumulativePartError, unless bit
        /// 1 of the active weld's options excludes that weld. Process bit 0x800 gives 2, 0x400
        /// gives 1, any other process bit or any SA fault gives 8, any SP fault gives 4, and SP2
        /// bits 1 and 2 give 0x10 and 0x20. Example: a process fault of 0x0C01 gives 2, 1 and 8, so
        /// 0x0B.
        /// </summary>
        private void DeterminePartProcessErrors()
        {
            int iProcessFault = GlobalVariables.objWeldProcess.usProcessFault;
            int iSAProcessFault = GlobalVariables.objWeldProcess.usSAProcessFault;
            int iSPProcessFault = GlobalVariables.objWeldProcess.bSPProcessFault;
            int iSPProcessFault2 = GlobalVariables.objWeldProcess.bSPProcessFault2;
            if ((GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bGeneralWeldOptions & 1) == 0)
            {
                if ((iProcessFault & 0x800) != 0)
                {
                    iCumulativePartError |= 0x002;
                }
                if ((iProcessFault & 0x400) != 0)
                {
                    iCumulativePartError |= 0x0001;
                }
                // 0xf3ff masks out 0x400 and 0x800, which are mapped separately above, so only the
                // remaining process bits set 8.
                if ((iProcessFault & 0xf3ff) != 0)
                {
                    iCumulativePartError |= 0x008;
                }
                if (iSAProcessFault != 0)
                {
                    iCumulativePartError |= 0x008;
                }
                if (iSPProcessFault != 0)
                {
                    iCumulativePartError |= 0x0004;
                }
                if ((iSPProcessFault2 & 0x01) != 0)
                {
                    iCumulativePartError |= 0x0010;
                }
                if ((iSPProcessFault2 & 0x02) != 0)
                {
                    iCumulativePartError |= 0x0020;
                }
            }
        }

        /// <summary>
        /// Overwrites the first schedule of one weld with the values of the first weld class whose
        /// ID matches. When no class matches, the schedule is left unchanged.
        /// </summary>
        private void CopyWeldClassToWeldSchedule(int iWeldIndex)
        {
            int i;

            byte byWeldClassID = GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].bWeldClassID;
            for (i = 0; i < GlobalVariables.lActiveWeldClassList.Count; i++)
            {
                if (byWeldClassID == GlobalVariables.lActiveWeldClassList[i].bWeldClassID)
                {
                    // Only lScheduleList[0] is written; any later schedules of the weld keep their
                    // own values.
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWeldMode = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWeldMode;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bFaultPercentageSP = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageSP;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bFaultPercentageSA = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageSA;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bFaultPercentageNGA = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageNGA;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWarningPercentageSP = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageSP;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWarningPercentageSA = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageSA;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWarningPercentageNGA = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageNGA;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bSPEnable = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSPEnable;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bSASensorEnable = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSASensorEnable;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bSAFeatureEnable = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSAFeatureEnable;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bNGAEnable = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bNGAEnable;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].usWeldStartDelayTime = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.usWeldStartDelayTime;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].usWeldEndDelayTime = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.usWeldEndDelayTime;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fWireSpeedUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fWireSpeedUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fWireSpeedLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fWireSpeedLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWireSpeedUpperLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWireSpeedUpperLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bWireSpeedLowerLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWireSpeedLowerLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fGasFlowUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fGasFlowUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fGasFlowLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fGasFlowLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bGasFlowUpperLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bGasFlowUpperLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bGasFlowLowerLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bGasFlowLowerLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAuxSensorUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAuxSensorUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAuxSensorLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAuxSensorLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bAuxSensorUpperLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bAuxSensorUpperLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bAuxSensorLowerLimitMargin = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bAuxSensorLowerLimitMargin;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fPIUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fPIUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fPILowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fPILowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSCFUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSCFUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSCFLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSCFLowerLimit;
                    // The four arc quality limit pairs are not taken from the class; they are
                    // always set to the full 0 to 100 range.
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcStabilityUpperLimit = 100;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcStabilityLowerLimit = 0;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcDisturbanceUpperLimit = 100;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcDisturbanceLowerLimit = 0;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcVariationUpperLimit = 100;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcVariationLowerLimit = 0;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcInconsistencyUpperLimit = 100;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fArcInconsistencyLowerLimit = 0;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPCurrentUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPCurrentUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPCurrentLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPCurrentLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPVoltageUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPVoltageUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPVoltageLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPVoltageLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPWireSpeedUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPWireSpeedUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPWireSpeedLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPWireSpeedLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPGasFlowUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPGasFlowUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fSPGasFlowLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPGasFlowLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAverageBckgndCurrentUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndCurrentUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAverageBckgndCurrentLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndCurrentLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAverageBckgndVoltageUpperLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndVoltageUpperLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].fAverageBckgndVoltageLowerLimit = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndVoltageLowerLimit;
                    GlobalVariables.objCurrentPart.lWeldList[iWeldIndex].lScheduleList[0].bFalseArcTime = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFalseArcTime;
                    // The first matching class wins; later entries with the same ID are never
                    // read.
                    break;
                }
            }
        }
    }
}
