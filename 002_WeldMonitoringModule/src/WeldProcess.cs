using System;

namespace WeldMonitoringModule
{
    /// <summary>
    /// One weld as measured and judged (GlobalVariables.objWeldProcess): the live averages while
    /// welding, the statistics (SA) and fault words of the last weld, which the weld, feature set
    /// and joint reports, the joints and part tracking read. Measuring the samples of the DSP's
    /// views and judging them against the schedule is the weld monitoring job; until it runs these
    /// values stay at 0 and no weld is reported.
    /// </summary>
    public class WeldProcess
    {
        /// <summary>
        /// SA Current statistics of one weld.
        /// </summary>
        public struct SA_CURRENT
        {
            public float fBckgndCurrentLocalAverage;
            public float fCurrentLocalMaximum;
            public float fCurrentLocalMinimum;
            public float fCurrentRMS;
            public float fPPSLocal;
            public float fPWLocal;
            public float fPeakCurrentLocalAverage;
            public int iCurrentLowerMarginCalculatedAsPercent;
            public int iCurrentUpperMarginCalculatedAsPercent;
            public byte bCurrentLowerMarginMax;
            public byte bCurrentUpperMarginMax;
            public float fGlobalBckgndCurrentAvg;
            public float fGlobalCurrentAverage;
            public float fGlobalCurrentLocalMaximumAverage;
            public float fGlobalCurrentLocalMinimumAverage;
            public float fGlobalCurrentRMS;
            public float fGlobalPPS;
            public float fGlobalPW;
            public float fGlobalPeakCurrentAverage;
        }

        /// <summary>
        /// SA Voltage statistics of one weld.
        /// </summary>
        public struct SA_VOLTAGE
        {
            public float fBckgndVoltageLocalAverage;
            public float fPeakVoltageLocalAverage;
            public float fShortCircuitFrequency;
            public float fVoltageLocalMaximum;
            public float fVoltageLocalMinimum;
            public float fVoltageRMS;
            public int iVoltageLowerMarginCalculatedAsPercent;
            public int iVoltageUpperMarginCalculatedAsPercent;
            public byte bVoltageLowerMarginMax;
            public byte bVoltageUpperMarginMax;
            public float fGlobalBckgndVoltageAvg;
            public float fGlobalPeakVoltageAverage;
            public float fGlobalShortCircuitFrequency;
            public float fGlobalVoltageAverage;
            public float fGlobalVoltageLocalMaximumAverage;
            public float fGlobalVoltageLocalMinimumAverage;
            public float fGlobalVoltageRMS;
        }

        /// <summary>
        /// SA Wire Speed statistics of one weld.
        /// </summary>
        public struct SA_WIRE_SPEED
        {
            public float fWireSpeedLocalMaximum;
            public float fWireSpeedLocalMinimum;
            public float fWireSpeedStandardDeviation;
            public int iWireSpeedLowerMarginCalculatedAsPercent;
            public int iWireSpeedUpperMarginCalculatedAsPercent;
            public byte bWireSpeedLowerMarginMax;
            public byte bWireSpeedUpperMarginMax;
            public float fGlobalWireSpeedAverage;
            public float fGlobalWireSpeedLocalMaximumAverage;
            public float fGlobalWireSpeedLocalMinimumAverage;
            public float fGlobalWireSpeedStandardDeviation;
        }

        /// <summary>
        /// SA Gas Flow statistics of one weld.
        /// </summary>
        public struct SA_GAS_FLOW
        {
            public float fGasFlowLocalMaximum;
            public float fGasFlowLocalMinimum;
            public float fGasFlowStandardDeviation;
            public int iGasFlowLowerMarginCalculatedAsPercent;
            public int iGasFlowUpperMarginCalculatedAsPercent;
            public byte bGasFlowLowerMarginMax;
            public byte bGasFlowUpperMarginMax;
            public float fGlobalGasFlowAverage;
            public float fGlobalGasFlowLocalMaximumAverage;
            public float fGlobalGasFlowLocalMinimumAverage;
            public float fGlobalGasFlowStandardDeviation;
        }

        /// <summary>
        /// SA Aux Sensor statistics of one weld.
        /// </summary>
        public struct SA_AUX_SENSOR
        {
            public float fAuxSensorLocalMaximum;
            public float fAuxSensorLocalMinimum;
            public float fAuxSensorStandardDeviation;
            public int iAuxSensorLowerMarginCalculatedAsPercent;
            public int iAuxSensorUpperMarginCalculatedAsPercent;
            public byte bAuxSensorLowerMarginMax;
            public byte bAuxSensorUpperMarginMax;
            public float fGlobalAuxSensorAverage;
            public float fGlobalAuxSensorLocalMaximumAverage;
            public float fGlobalAuxSensorLocalMinimumAverage;
            public float fGlobalAuxSensorStandardDeviation;
        }

        /// <summary>
        /// SA General statistics of one weld.
        /// </summary>
        public struct SA_GENERAL
        {
            public byte bGasPeakSurgeDuration;
            public byte bGasPreFlowDuration;
            public float fGasPeakSurge;
            public float fGasPreFlowAverage;
            public float fGlobalPowerInput;
            public float fGlobalPowerInputLocalMaximumAverage;
            public float fGlobalPowerInputLocalMinimumAverage;
            public float fGlobalPowerInputRMS;
        }

        public SA_CURRENT sSACurrent;
        public SA_VOLTAGE sSAVoltage;
        public SA_WIRE_SPEED sSAWireSpeed;
        public SA_GAS_FLOW sSAGasFlow;
        public SA_AUX_SENSOR sSAAuxSensor;
        public SA_GENERAL sSAGeneral;

        /// <summary>
        /// True while an arc is on.
        /// </summary>
        public bool bWeldState;
        /// <summary>
        /// Set by the PC client, the PLC or the panel: the next arcs are not judged.
        /// </summary>
        public bool bIgnoreWeld;
        /// <summary>
        /// The weld's ID text, WELD_STRING_LENGTH characters.
        /// </summary>
        public char[] sWeldString = new string(' ', GlobalVariables.WELD_STRING_LENGTH).ToCharArray();

        /// <summary>
        /// Arc time of the last weld in tenths of a second.
        /// </summary>
        public uint uiArcDuration;

        // Live averages
        public float fCurrentAverage;
        public float fVoltageAverage;
        public float fWireSpeedAverage;
        public float fGasFlowAverage;
        public float fAuxSensorAverage;
        public float fPowerInput;
        public float fPowerInputSums;

        // Consumption of the last weld
        public float fWireUsedbyWeld;
        public float fGasUsedbyWeld;
        public float fWireDepositionbyWeldInGrams;

        // Fault and warning words (bit layout of the OVER_*/UNDER_* constants)
        public ushort usProcessFault;
        public ushort usProcessWarning;
        public ushort usSAProcessFault;
        public ushort usSAProcessWarning;
        public byte bSPProcessFault;
        public byte bSPProcessFault2;
        public byte bSPProcessWarning;
        public byte bSPProcessWarning2;
        public ushort usTempProcessDeviation;
        public ushort usTempSAProcessDeviation;
        public byte bSPTempProcessDeviation;
        public ushort usCurrentWindowProcessDeviation;
        public ushort usCurrentWindowSAProcessDeviation;
        public byte bCurrentWindowsSPProcessDeviation;

        // Share of the weld outside each limit, in percent
        public byte bBckgndCurrentLowerFaultPercent;
        public byte bBckgndCurrentUpperFaultPercent;
        public byte bBckgndVoltageLowerFaultPercent;
        public byte bBckgndVoltageUpperFaultPercent;
        public byte bPILowerFaultPercent;
        public byte bPIUpperFaultPercent;
        public byte bPPSLowerFaultPercent;
        public byte bPPSUpperFaultPercent;
        public byte bPWLowerFaultPercent;
        public byte bPWUpperFaultPercent;
        public byte bSAAuxSensorLowerFaultPercent;
        public byte bSAAuxSensorUpperFaultPercent;
        public byte bSACurrentLowerFaultPercent;
        public byte bSACurrentUpperFaultPercent;
        public byte bSAGasFlowLowerFaultPercent;
        public byte bSAGasFlowUpperFaultPercent;
        public byte bSAVoltageLowerFaultPercent;
        public byte bSAVoltageUpperFaultPercent;
        public byte bSAWireSpeedLowerFaultPercent;
        public byte bSAWireSpeedUpperFaultPercent;
        public byte bSCFLowerFaultPercent;
        public byte bSCFUpperFaultPercent;
        public byte bSPCurrentLowerFaultPercent;
        public byte bSPCurrentUpperFaultPercent;
        public byte bSPGasFlowLowerFaultPercent;
        public byte bSPGasFlowUpperFaultPercent;
        public byte bSPVoltageLowerFaultPercent;
        public byte bSPVoltageUpperFaultPercent;
        public byte bSPWireSpeedLowerFaultPercent;
        public byte bSPWireSpeedUpperFaultPercent;

        /// <summary>
        /// Puts a finalized joint's fault words out as the weld result: they become this weld's
        /// fault words, go to the PLC's weld result bytes, and the PLC's WeldEndHS bit is set with
        /// WeldResult when any fault is set.
        /// </summary>
        public void JointFaultOutput(JointClass objJoint)
        {
            usProcessFault = objJoint.usProcessFault;
            usSAProcessFault = objJoint.usSAProcessFault;
            bSPProcessFault = objJoint.bSPProcessFault;
            bSPProcessFault2 = objJoint.bSPProcessFault2;
            Program.objRTA460MessageHandler.RTA_SetWeldFaults();
            byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | GlobalVariables.bRTAtEIPControlByte0_WeldEndHS);
            if (usProcessFault != 0 || usSAProcessFault != 0 || bSPProcessFault != 0 || bSPProcessFault2 != 0)
            {
                bControl |= GlobalVariables.bRTAtEIPControlByte0_WeldResult;
            }
            else
            {
                bControl &= unchecked((byte)~GlobalVariables.bRTAtEIPControlByte0_WeldResult);
            }
            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
        }
    }
}
