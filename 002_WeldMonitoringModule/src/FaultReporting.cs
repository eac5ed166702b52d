namespace WeldMonitoringModule
{
    /// <summary>
    /// Torch and alarm control (GlobalVariables.objFaultReporting). The torch is the power
    /// source's trigger: enabled with TriggerControl(0), disabled with TriggerControl(1); the
    /// operator panel's trigger lock follows it (0 unlocked, 1 locked). The fault
    /// state goes to the PC client as WMM state FaultState, bit 1 for a weld fault and bit 2 for a
    /// part fault.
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
        /// bWeldFaultTorchControl), the torch is disabled until the alarm is reset, and eSource is
        /// kept as the reason.
        /// </summary>
        public void HandleTorchControl(int bEvent, int iJointIndex, GlobalVariables.TORCH_DISABLE_SOURCE eSource)
        {
            bool bFault = false;
            bool bEnabled = false;
            if (bEvent == 1)
            {
                bFault = GlobalVariables.objPartTracking.iPartError != 0;
                bEnabled = GlobalVariables.objActiveGeneralTable.bPartFaultTorchControl != 0;
            }
            else if (bEvent == 3)
            {
                JointClass objJoint = GlobalVariables.lJointList[iJointIndex];
                bFault = objJoint.usProcessFault != 0 || objJoint.usSAProcessFault != 0 || objJoint.bSPProcessFault != 0 || objJoint.bSPProcessFault2 != 0;
                bEnabled = GlobalVariables.objActiveGeneralTable.bWeldFaultTorchControl != 0;
            }
            if (bFault && bEnabled)
            {
                GlobalVariables.eTorchDisableStatus = eSource;
                DisableTorch(bEvent == 1 ? GlobalVariables.TORCH_DISABLE_PART_END : GlobalVariables.TORCH_DISABLE_OPERATOR_EVENT);
            }
        }

        /// <summary>
        /// The PC client's alarm reset: clears the weld and part faults.
        /// </summary>
        public void GlobalResetAlarm()
        {
            ResetFaults(0x03);
        }

        /// <summary>
        /// The PLC's reset bits: 0 clears the weld fault, 1 the part fault.
        /// </summary>
        public void GlobalResetAlarmSpecificallyFromDIO(int bWhich)
        {
            ResetFaults(bWhich == 0 ? (byte)0x01 : (byte)0x02);
        }

        /// <summary>
        /// Clears the fault bits given, their PLC result outputs, reports the new fault state and
        /// enables a torch that a fault had disabled.
        /// </summary>
        private void ResetFaults(byte bBits)
        {
            GlobalVariables.bFaultMinorState = (byte)(GlobalVariables.bFaultMinorState & ~bBits);
            if ((bBits & 0x01) != 0)
            {
                Program.objRTA460MessageHandler.RTA_ClearWeldFaults();
                GlobalVariables.sRTAtEIPStruct.bControlByte0 &= unchecked((byte)~GlobalVariables.bRTAtEIPControlByte0_WeldResult);
            }
            if ((bBits & 0x02) != 0)
            {
                Program.objRTA460MessageHandler.RTA_ClearPartFaults();
                GlobalVariables.sRTAtEIPStruct.bControlByte0 &= unchecked((byte)~GlobalVariables.bRTAtEIPControlByte0_PartResult);
            }
            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.FaultState, GlobalVariables.bFaultMinorState);
            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            if (GlobalVariables.bFaultMinorState == 0 && GlobalVariables.eTorchDisableStatus != GlobalVariables.TORCH_DISABLE_SOURCE.none)
            {
                EnableTorch();
            }
        }
    }
}
