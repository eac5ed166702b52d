namespace WeldMonitoringModule
{
    /// <summary>
    /// Torch and alarm control (GlobalVariables.objFaultReporting). The torch is the power
    /// source's trigger: enabled with TriggerControl(0), disabled with TriggerControl(1); the
    /// operator panel's trigger lock follows it (0 unlocked, 1 locked). The fault state goes to
    /// the PC client as WMM state FaultState (bFaultMinorState: ERROR_WELD_FAULT,
    /// ERROR_PART_FAULT); why the torch is held off goes as WMM state TriggerDisable
    /// (bTriggerDisableMinorState: WELD_FAULT, PART_FAULT and the other reasons).
    /// </summary>
    public class FaultReporting
    {
        public void EnableTorch()
        {
            GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.none;
            Program.dNet1.TriggerControl(0);
            Program.objMWCI.BuildMWCITriggerControl(0);
        }

        /// <summary>
        /// Disables the torch; bSource is one of the TORCH_DISABLE_* reasons.
        /// </summary>
        public void DisableTorch(int bSource)
        {
            Program.dNet1.TriggerControl(1);
            Program.objMWCI.BuildMWCITriggerControl(1);
        }

        /// <summary>
        /// At a part's end (bEvent 1) or a joint's end (bEvent 3): when the part, or the joint at
        /// iJointIndex, has a fault and the general settings ask for it (bPartFaultTorchControl,
        /// bWeldFaultTorchControl), the torch is disabled until the alarm is reset, with eSource
        /// kept as the reason and PART_FAULT or WELD_FAULT reported as the trigger disable reason.
        /// </summary>
        public void HandleTorchControl(int bEvent, int iJointIndex, GlobalVariables.TORCH_DISABLE_SOURCE eSource)
        {
            bool bFault = false;
            bool bEnabled = false;
            byte bReason = 0;
            if (bEvent == 1)
            {
                bFault = GlobalVariables.objPartTracking.iPartError != 0;
                bEnabled = GlobalVariables.objActiveGeneralTable.bPartFaultTorchControl != 0;
                bReason = GlobalVariables.PART_FAULT;
            }
            else if (bEvent == 3)
            {
                JointClass objJoint = GlobalVariables.lJointList[iJointIndex];
                bFault = objJoint.usProcessFault != 0 || objJoint.usSAProcessFault != 0 || objJoint.bSPProcessFault != 0 || objJoint.bSPProcessFault2 != 0;
                bEnabled = GlobalVariables.objActiveGeneralTable.bWeldFaultTorchControl != 0;
                bReason = GlobalVariables.WELD_FAULT;
            }
            if (bFault && bEnabled)
            {
                GlobalVariables.eTorchDisableStatus = eSource;
                GlobalVariables.bTriggerDisableMinorState |= bReason;
                Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
                DisableTorch(bEvent == 1 ? GlobalVariables.TORCH_DISABLE_PART_END : GlobalVariables.TORCH_DISABLE_OPERATOR_EVENT);
            }
        }

        /// <summary>
        /// The PC client's alarm reset (bResetAlarmSource 1): clears the weld and part faults.
        /// </summary>
        public void GlobalResetAlarm()
        {
            ResetFaults(true, true);
        }

        /// <summary>
        /// The PLC's reset bits (bResetAlarmSource 2): 0 clears the weld fault, 1 the part fault.
        /// </summary>
        public void GlobalResetAlarmSpecificallyFromDIO(int bWhich)
        {
            ResetFaults(bWhich == 0, bWhich != 0);
        }

        /// <summary>
        /// Clears the faults given: their fault state and trigger disable bits and their PLC result
        /// outputs; a part fault reset also clears the part error that holds off the next part
        /// start (bPartFaultRequiredEnable). The new fault state is reported, and a torch that a
        /// fault had disabled is enabled once nothing else holds it off.
        /// </summary>
        private void ResetFaults(bool bWeld, bool bPart)
        {
            if (bWeld)
            {
                GlobalVariables.bFaultMinorState &= unchecked((byte)~GlobalVariables.ERROR_WELD_FAULT);
                GlobalVariables.bTriggerDisableMinorState &= unchecked((byte)~GlobalVariables.WELD_FAULT);
                Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                GlobalVariables.sRTAtEIPStruct.bControlByte0 &= unchecked((byte)~GlobalVariables.bRTAtEIPControlByte0_WeldResult);
            }
            if (bPart)
            {
                GlobalVariables.bFaultMinorState &= unchecked((byte)~GlobalVariables.ERROR_PART_FAULT);
                GlobalVariables.bTriggerDisableMinorState &= unchecked((byte)~GlobalVariables.PART_FAULT);
                GlobalVariables.objPartTracking.iPartError = 0;
                Program.objRTA460MessageHandler.RTA_ClearPartFaults();
                GlobalVariables.sRTAtEIPStruct.bControlByte0 &= unchecked((byte)~GlobalVariables.bRTAtEIPControlByte0_PartResult);
            }
            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.FaultState, GlobalVariables.bFaultMinorState);
            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            if (GlobalVariables.eTorchDisableStatus != GlobalVariables.TORCH_DISABLE_SOURCE.none && GlobalVariables.bTriggerDisableMinorState == 0)
            {
                EnableTorch();
                Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
            }
        }
    }
}
