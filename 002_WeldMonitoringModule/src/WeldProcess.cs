using System;
using System.Collections.Generic;
using OpenNETCF.IO;

namespace WeldMonitoringModule
{
    /// <summary>
    /// One weld as measured and judged (GlobalVariables.objWeldProcess): the live averages while
    /// welding, the statistics (SA) and fault words of the last weld, which the weld, feature set
    /// and joint reports, the joints and part tracking read. ProcessWeld, called from the main
    /// loop, starts a weld when the simulator is switched on (bGlobalENABLE_SIMULATOR), takes the
    /// samples the DSP writes into its view (SCOPE_DATA, announced through DSP_DATA_READY),
    /// measures them in process windows of PROCESS_WINDOW_TIME_LENGTH, ends the weld after
    /// uiSimulatedWeldLength milliseconds of samples or when bGlobalSimulatedForceWeldEnd is set,
    /// judges it against the first schedule of the weld that was active at its start, and hands
    /// it on.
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

        /// <summary>
        /// The DSP's view: a DSP_BUFFER_HEADER (eight ints, DSP_HEADER_SIZE bytes) and then
        /// num_samples DSP_BUFFER_DATA records of DSP_RECORD_SIZE bytes: V voltage, I current,
        /// C wire speed and A gas flow (aux_select 0) or the aux sensor (any other aux_select),
        /// each a ushort in tenths of its unit (V, A, in/min, ft3/h). The DSP writes a buffer, then
        /// its buffer_count into the DSP_DATA_READY view; a reader takes the buffer and writes 0
        /// there, which lets the DSP write the next one.
        /// </summary>
        public const int DSP_HEADER_SIZE = 32;
        public const int DSP_RECORD_SIZE = 8;
        public const float DSP_SAMPLE_SCALE = 10f;
        /// <summary>
        /// A voltage sample below this (V) is a short circuit; each drop below it counts once in
        /// the short circuit frequency.
        /// </summary>
        public const float SHORT_CIRCUIT_VOLTAGE = 10f;
        private const float GRAMS_PER_POUND = 453.59237f;
        /// <summary>
        /// An intra-weld report goes to the OPC gateway every this many windows (about a second).
        /// </summary>
        private const int INTRA_WELD_REPORT_WINDOWS = 4;

        private MemoryMappedFile mmfScope;
        private MemoryMappedFile mmfReady;

        // The weld being measured
        private ushort usWeldIndex;
        private WeldSchedule objSchedule;
        private int iSampleRate;
        private int iWeldSamples;
        private int iWindows;
        private double dSumI, dSumI2, dSumV, dSumV2, dSumW, dSumW2, dSumG, dSumG2, dSumA, dSumA2, dSumP, dSumP2;
        private int iGasSamples, iAuxSamples;
        private double dSumMaxI, dSumMinI, dSumPeakI, dSumBckI, dSumMaxV, dSumMinV, dSumPeakV, dSumBckV;
        private double dSumMaxW, dSumMinW, dSumMaxG, dSumMinG, dSumMaxA, dSumMinA, dSumMaxP, dSumMinP;
        private int iGasWindows, iAuxWindows;
        private int iPulses, iPulseSamples, iShortCircuits;
        private int[] iProcessCount = new int[16];
        private int[] iSAProcessCount = new int[16];
        private int[] iSPProcessCount = new int[8];
        // Gas before the arc (pre-flow: the samples since the gas last came on) and in the
        // weld's first second (surge)
        private double dPreFlowSum;
        private int iPreFlowSamples;
        private int iPreFlowRate;
        private List<float> lSurgeGas = new List<float>();

        // The window being filled
        private int iWindowSize;
        private int iWin, iWinGas, iWinAux;
        private float[] fWinI = new float[GlobalVariables.MAX_PROCESS_WINDOW_SIZE];
        private float[] fWinV = new float[GlobalVariables.MAX_PROCESS_WINDOW_SIZE];
        private float[] fWinW = new float[GlobalVariables.MAX_PROCESS_WINDOW_SIZE];
        private float[] fWinG = new float[GlobalVariables.MAX_PROCESS_WINDOW_SIZE];
        private float[] fWinA = new float[GlobalVariables.MAX_PROCESS_WINDOW_SIZE];

        /// <summary>
        /// One pass of the main loop: starts a weld when the simulator is switched on, takes the
        /// DSP's next buffer (while no weld is on, the arc is off and only its gas flow counts, as
        /// the next weld's pre-flow), and ends the weld after its length or when it is forced to
        /// end.
        /// </summary>
        public void ProcessWeld()
        {
            if (!bWeldState)
            {
                if (GlobalVariables.bGlobalENABLE_SIMULATOR)
                {
                    StartWeld();
                }
                else
                {
                    GlobalVariables.bGlobalSimulatedForceWeldEnd = false;
                }
            }
            ReadDspBuffer();
            if (bWeldState && (GlobalVariables.bGlobalSimulatedForceWeldEnd
                || (iSampleRate > 0 && (long)iWeldSamples * 1000 >= (long)GlobalVariables.uiSimulatedWeldLength * iSampleRate)
                || (iSampleRate == 0 && GlobalVariables.uiSimulatedWeldLength == 0)))
            {
                EndWeld();
            }
        }

        /// <summary>
        /// The arc is on: the statistics start again, the weld active at this moment is the one
        /// measured (a part with no weld gets the temporary weld), the PLC sees WeldActive with
        /// WeldEndHS and WeldResult cleared, and the OPC gateway gets the weld start.
        /// </summary>
        private void StartWeld()
        {
            bWeldState = true;
            if (GlobalVariables.objCurrentPart.lWeldList.Count == 0)
            {
                GeneralStatic.TemporaryWeldandSchedule();
            }
            usWeldIndex = GlobalVariables.usActiveWeldIndex;
            if (usWeldIndex >= GlobalVariables.objCurrentPart.lWeldList.Count)
            {
                usWeldIndex = 0;
            }
            Weld objWeld = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex];
            objSchedule = objWeld.lScheduleList[0];
            string sName = objWeld.sWeldName.ToString().PadRight(GlobalVariables.WELD_STRING_LENGTH);
            for (int i = 0; i < GlobalVariables.WELD_STRING_LENGTH; i++)
            {
                sWeldString[i] = sName[i];
            }

            iSampleRate = 0;
            iWeldSamples = 0;
            iWindows = 0;
            iWin = iWinGas = iWinAux = 0;
            dSumI = dSumI2 = dSumV = dSumV2 = dSumW = dSumW2 = dSumG = dSumG2 = dSumA = dSumA2 = dSumP = dSumP2 = 0;
            iGasSamples = iAuxSamples = 0;
            dSumMaxI = dSumMinI = dSumPeakI = dSumBckI = dSumMaxV = dSumMinV = dSumPeakV = dSumBckV = 0;
            dSumMaxW = dSumMinW = dSumMaxG = dSumMinG = dSumMaxA = dSumMinA = dSumMaxP = dSumMinP = 0;
            iGasWindows = iAuxWindows = 0;
            iPulses = iPulseSamples = iShortCircuits = 0;
            Array.Clear(iProcessCount, 0, iProcessCount.Length);
            Array.Clear(iSAProcessCount, 0, iSAProcessCount.Length);
            Array.Clear(iSPProcessCount, 0, iSPProcessCount.Length);
            usTempProcessDeviation = 0;
            usTempSAProcessDeviation = 0;
            bSPTempProcessDeviation = 0;
            usCurrentWindowProcessDeviation = 0;
            usCurrentWindowSAProcessDeviation = 0;
            bCurrentWindowsSPProcessDeviation = 0;
            sSACurrent = new SA_CURRENT();
            sSAVoltage = new SA_VOLTAGE();
            sSAWireSpeed = new SA_WIRE_SPEED();
            sSAGasFlow = new SA_GAS_FLOW();
            sSAAuxSensor = new SA_AUX_SENSOR();
            sSAGeneral = new SA_GENERAL();
            sSAGeneral.fGasPreFlowAverage = iPreFlowSamples == 0 ? 0f : (float)(dPreFlowSum / iPreFlowSamples);
            sSAGeneral.bGasPreFlowDuration = iPreFlowSamples == 0 ? (byte)0 : (byte)Math.Min(255, (long)iPreFlowSamples * 10 / iPreFlowRate);
            dPreFlowSum = 0;
            iPreFlowSamples = 0;
            lSurgeGas.Clear();
            uiArcDuration = 0;
            fCurrentAverage = fVoltageAverage = fWireSpeedAverage = fGasFlowAverage = fAuxSensorAverage = fPowerInput = 0f;

            byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 | GlobalVariables.bRTAtEIPControlByte0_WeldActive);
            bControl &= unchecked((byte)~(GlobalVariables.bRTAtEIPControlByte0_WeldEndHS | GlobalVariables.bRTAtEIPControlByte0_WeldResult));
            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            Program.objOPCMessageHandler.SendWeldStart();
        }

        /// <summary>
        /// Takes the buffer the DSP announced in DSP_DATA_READY, if any, and gives it back (0).
        /// While a weld is on its samples are measured, up to the end of the weld's length;
        /// otherwise its gas flow samples since the gas last came on make the pre-flow.
        /// </summary>
        private void ReadDspBuffer()
        {
            if (mmfScope == null)
            {
                mmfScope = MemoryMappedFile.CreateInMemoryMap(GlobalVariables.dsp_mmf_file_name);
                mmfReady = MemoryMappedFile.CreateInMemoryMap(GlobalVariables.DSP_MMF_EVENT_NAME);
            }
            byte[] bReady = new byte[4];
            mmfReady.Position = 0;
            mmfReady.Read(bReady, 0, 4);
            if (BitConverter.ToInt32(bReady, 0) == 0)
            {
                return;
            }

            byte[] bHeader = new byte[DSP_HEADER_SIZE];
            mmfScope.Position = 0;
            mmfScope.Read(bHeader, 0, DSP_HEADER_SIZE);
            GlobalVariables.sDspHeader.num_samples = BitConverter.ToInt32(bHeader, 0);
            GlobalVariables.sDspHeader.sample_rate = BitConverter.ToInt32(bHeader, 4);
            GlobalVariables.sDspHeader.buffer_count = BitConverter.ToInt32(bHeader, 8);
            GlobalVariables.sDspHeader.aux_select = BitConverter.ToInt32(bHeader, 12);
            GlobalVariables.sDspHeader.sample_width = BitConverter.ToInt32(bHeader, 16);
            int iSamples = Math.Max(0, Math.Min(GlobalVariables.sDspHeader.num_samples, (GlobalVariables.dsp_mmf_file_size - DSP_HEADER_SIZE) / DSP_RECORD_SIZE));
            byte[] bData = new byte[iSamples * DSP_RECORD_SIZE];
            mmfScope.Read(bData, 0, bData.Length);
            mmfReady.Position = 0;
            mmfReady.Write(new byte[4], 0, 4);

            if (GlobalVariables.sDspHeader.sample_rate <= 0)
            {
                return;
            }
            if (!bWeldState)
            {
                iPreFlowRate = GlobalVariables.sDspHeader.sample_rate;
                for (int i = 0; i < iSamples && GlobalVariables.sDspHeader.aux_select == 0; i++)
                {
                    ushort usGas = BitConverter.ToUInt16(bData, i * DSP_RECORD_SIZE + 6);
                    dPreFlowSum = usGas == 0 ? 0 : dPreFlowSum + usGas / DSP_SAMPLE_SCALE;
                    iPreFlowSamples = usGas == 0 ? 0 : iPreFlowSamples + 1;
                }
                return;
            }
            if (iSampleRate != GlobalVariables.sDspHeader.sample_rate)
            {
                if (iWin > 0)
                {
                    EndWindow();
                }
                iSampleRate = GlobalVariables.sDspHeader.sample_rate;
                iWindowSize = Math.Max(1, Math.Min((int)(GlobalVariables.PROCESS_WINDOW_TIME_LENGTH * iSampleRate), GlobalVariables.MAX_PROCESS_WINDOW_SIZE));
            }
            bool bGas = GlobalVariables.sDspHeader.aux_select == 0;
            for (int i = 0; i < iSamples; i++)
            {
                if (GlobalVariables.bGlobalSimulatedForceWeldEnd || (long)iWeldSamples * 1000 >= (long)GlobalVariables.uiSimulatedWeldLength * iSampleRate)
                {
                    break;
                }
                GlobalVariables.sDspData.V = BitConverter.ToUInt16(bData, i * DSP_RECORD_SIZE);
                GlobalVariables.sDspData.I = BitConverter.ToUInt16(bData, i * DSP_RECORD_SIZE + 2);
                GlobalVariables.sDspData.C = BitConverter.ToUInt16(bData, i * DSP_RECORD_SIZE + 4);
                GlobalVariables.sDspData.A = BitConverter.ToUInt16(bData, i * DSP_RECORD_SIZE + 6);
                AddSample(GlobalVariables.sDspData.I / DSP_SAMPLE_SCALE, GlobalVariables.sDspData.V / DSP_SAMPLE_SCALE,
                    GlobalVariables.sDspData.C / DSP_SAMPLE_SCALE, GlobalVariables.sDspData.A / DSP_SAMPLE_SCALE, bGas);
            }
        }

        private void AddSample(float fI, float fV, float fW, float fA, bool bGas)
        {
            iWeldSamples++;
            float fP = fI * fV;
            dSumI += fI; dSumI2 += fI * fI;
            dSumV += fV; dSumV2 += fV * fV;
            dSumW += fW; dSumW2 += fW * fW;
            dSumP += fP; dSumP2 += fP * fP;
            fWinI[iWin] = fI;
            fWinV[iWin] = fV;
            fWinW[iWin] = fW;
            if (bGas)
            {
                dSumG += fA; dSumG2 += fA * fA;
                iGasSamples++;
                fWinG[iWinGas++] = fA;
                if (iWeldSamples <= iSampleRate)
                {
                    lSurgeGas.Add(fA);
                }
            }
            else
            {
                dSumA += fA; dSumA2 += fA * fA;
                iAuxSamples++;
                fWinA[iWinAux++] = fA;
            }
            iWin++;
            if (iWin >= iWindowSize)
            {
                EndWindow();
            }
        }

        /// <summary>
        /// Measures one process window: its averages become the live values, its local values
        /// those of the feature set, and it is judged against the schedule's limits.
        /// </summary>
        private void EndWindow()
        {
            int n = iWin;
            float fAvgI, fMaxI, fMinI, fAvgV, fMaxV, fMinV, fAvgW, fMaxW, fMinW, fSdW, fAvgP, fMaxP, fMinP;
            float fAvgG = 0f, fMaxG = 0f, fMinG = 0f, fSdG = 0f, fAvgA = 0f, fMaxA = 0f, fMinA = 0f, fSdA = 0f;
            Measure(fWinI, n, out fAvgI, out fMaxI, out fMinI);
            Measure(fWinV, n, out fAvgV, out fMaxV, out fMinV);
            Measure(fWinW, n, out fAvgW, out fMaxW, out fMinW);
            fSdW = StandardDeviation(fWinW, n, fAvgW);
            float[] fWinP = new float[n];
            double dSquares = 0, dVoltSquares = 0;
            for (int i = 0; i < n; i++)
            {
                fWinP[i] = fWinI[i] * fWinV[i];
                dSquares += fWinI[i] * fWinI[i];
                dVoltSquares += fWinV[i] * fWinV[i];
            }
            Measure(fWinP, n, out fAvgP, out fMaxP, out fMinP);
            if (iWinGas > 0)
            {
                Measure(fWinG, iWinGas, out fAvgG, out fMaxG, out fMinG);
                fSdG = StandardDeviation(fWinG, iWinGas, fAvgG);
                dSumMaxG += fMaxG; dSumMinG += fMinG;
                iGasWindows++;
            }
            if (iWinAux > 0)
            {
                Measure(fWinA, iWinAux, out fAvgA, out fMaxA, out fMinA);
                fSdA = StandardDeviation(fWinA, iWinAux, fAvgA);
                dSumMaxA += fMaxA; dSumMinA += fMinA;
                iAuxWindows++;
            }

            // Peak and background: the samples above and at or below the window's average; a
            // pulse is a rise of the current above its average, a short circuit a fall of the
            // voltage below SHORT_CIRCUIT_VOLTAGE.
            float fPeakI, fBckI, fPeakV, fBckV;
            int iAbove = SplitAtAverage(fWinI, n, fAvgI, out fPeakI, out fBckI);
            SplitAtAverage(fWinV, n, fAvgV, out fPeakV, out fBckV);
            int iWinPulses = 0, iWinShorts = 0;
            for (int i = 1; i < n; i++)
            {
                if (fWinI[i - 1] <= fAvgI && fWinI[i] > fAvgI)
                {
                    iWinPulses++;
                }
                if (fWinV[i - 1] >= SHORT_CIRCUIT_VOLTAGE && fWinV[i] < SHORT_CIRCUIT_VOLTAGE)
                {
                    iWinShorts++;
                }
            }
            float fSeconds = (float)n / iSampleRate;

            fCurrentAverage = fAvgI;
            fVoltageAverage = fAvgV;
            fWireSpeedAverage = fAvgW;
            fGasFlowAverage = fAvgG;
            fAuxSensorAverage = fAvgA;
            fPowerInput = fAvgP;
            sSACurrent.fCurrentRMS = (float)Math.Sqrt(dSquares / n);
            sSACurrent.fCurrentLocalMaximum = fMaxI;
            sSACurrent.fCurrentLocalMinimum = fMinI;
            sSACurrent.fPeakCurrentLocalAverage = fPeakI;
            sSACurrent.fBckgndCurrentLocalAverage = fBckI;
            sSACurrent.fPPSLocal = iWinPulses / fSeconds;
            sSACurrent.fPWLocal = iWinPulses > 0 ? 1000f * iAbove / iWinPulses / iSampleRate : 0f;
            sSAVoltage.fVoltageRMS = (float)Math.Sqrt(dVoltSquares / n);
            sSAVoltage.fVoltageLocalMaximum = fMaxV;
            sSAVoltage.fVoltageLocalMinimum = fMinV;
            sSAVoltage.fPeakVoltageLocalAverage = fPeakV;
            sSAVoltage.fBckgndVoltageLocalAverage = fBckV;
            sSAVoltage.fShortCircuitFrequency = iWinShorts / fSeconds;
            sSAWireSpeed.fWireSpeedLocalMaximum = fMaxW;
            sSAWireSpeed.fWireSpeedLocalMinimum = fMinW;
            sSAWireSpeed.fWireSpeedStandardDeviation = fSdW;
            sSAGasFlow.fGasFlowLocalMaximum = fMaxG;
            sSAGasFlow.fGasFlowLocalMinimum = fMinG;
            sSAGasFlow.fGasFlowStandardDeviation = fSdG;
            sSAAuxSensor.fAuxSensorLocalMaximum = fMaxA;
            sSAAuxSensor.fAuxSensorLocalMinimum = fMinA;
            sSAAuxSensor.fAuxSensorStandardDeviation = fSdA;

            iWindows++;
            dSumMaxI += fMaxI; dSumMinI += fMinI; dSumPeakI += fPeakI; dSumBckI += fBckI;
            dSumMaxV += fMaxV; dSumMinV += fMinV; dSumPeakV += fPeakV; dSumBckV += fBckV;
            dSumMaxW += fMaxW; dSumMinW += fMinW; dSumMaxP += fMaxP; dSumMinP += fMinP;
            if (iWinPulses > 0)
            {
                iPulses += iWinPulses;
                iPulseSamples += iAbove;
            }
            iShortCircuits += iWinShorts;

            JudgeWindow(iWinGas > 0, iWinAux > 0);
            iWin = iWinGas = iWinAux = 0;
            if (iWindows % INTRA_WELD_REPORT_WINDOWS == 0)
            {
                Program.objOPCMessageHandler.SendIntraWeldReport(this);
            }
        }

        /// <summary>
        /// Sets the window's deviation words (setpoint, SA sensor and SA feature tests the
        /// schedule enables and bGlobalDisableAnalysis leaves on: bit 1 setpoint, bit 2 SA), counts
        /// every deviation for the weld's fault percentages, and the margins (how far, in percent
        /// of the limit, the window's average lies beyond an SA limit).
        /// </summary>
        private void JudgeWindow(bool bGas, bool bAux)
        {
            WeldSchedule s = objSchedule;
            bool bGMAW = s.IsGMAW(s.bWeldMode);
            int iSP = 0, iProcess = 0, iSA = 0;
            if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) == 0)
            {
                if ((s.bSPEnable & GlobalVariables.SP_CURRENT_ENABLE) != 0)
                    iSP |= Compare(fCurrentAverage, s.fSPCurrentUpperLimit, s.fSPCurrentLowerLimit, GlobalVariables.SP_OVER_CURRENT, GlobalVariables.SP_UNDER_CURRENT);
                if ((s.bSPEnable & GlobalVariables.SP_VOLTAGE_ENABLE) != 0)
                    iSP |= Compare(fVoltageAverage, s.fSPVoltageUpperLimit, s.fSPVoltageLowerLimit, GlobalVariables.SP_OVER_VOLTAGE, GlobalVariables.SP_UNDER_VOLTAGE);
                if ((s.bSPEnable & GlobalVariables.SP_WIRE_SPEED_ENABLE) != 0)
                    iSP |= Compare(fWireSpeedAverage, s.fSPWireSpeedUpperLimit, s.fSPWireSpeedLowerLimit, GlobalVariables.SP_OVER_WIRE, GlobalVariables.SP_UNDER_WIRE);
                if (bGas && (s.bSPEnable & GlobalVariables.SP_GAS_FLOW_ENABLE) != 0)
                    iSP |= Compare(fGasFlowAverage, s.fSPGasFlowUpperLimit, s.fSPGasFlowLowerLimit, GlobalVariables.SP_OVER_GAS, GlobalVariables.SP_UNDER_GAS);
            }

            float fCurrentUpper, fCurrentLower, fVoltageUpper, fVoltageLower, fCurrent, fVoltage;
            if (bGMAW)
            {
                fCurrentUpper = s.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
                fCurrentLower = s.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
                fVoltageUpper = s.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
                fVoltageLower = s.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
                fCurrent = fCurrentAverage;
                fVoltage = fVoltageAverage;
            }
            else
            {
                fCurrentUpper = s.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
                fCurrentLower = s.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
                fVoltageUpper = s.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
                fVoltageLower = s.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
                fCurrent = sSACurrent.fPeakCurrentLocalAverage;
                fVoltage = sSAVoltage.fPeakVoltageLocalAverage;
            }
            if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 2) == 0)
            {
                if ((s.bSASensorEnable & GlobalVariables.SA_CURRENT_ENABLE) != 0)
                    iProcess |= Compare(fCurrent, fCurrentUpper, fCurrentLower, GlobalVariables.OVER_CURRENT, GlobalVariables.UNDER_CURRENT);
                if ((s.bSASensorEnable & GlobalVariables.SA_VOLTAGE_ENABLE) != 0)
                    iProcess |= Compare(fVoltage, fVoltageUpper, fVoltageLower, GlobalVariables.OVER_VOLTAGE, GlobalVariables.UNDER_VOLTAGE);
                if ((s.bSASensorEnable & GlobalVariables.SA_WIRE_SPEED_ENABLE) != 0)
                    iProcess |= Compare(fWireSpeedAverage, s.fWireSpeedUpperLimit, s.fWireSpeedLowerLimit, GlobalVariables.OVER_WIRE, GlobalVariables.UNDER_WIRE);
                if (bGas && (s.bSASensorEnable & GlobalVariables.SA_GAS_FLOW_ENABLE) != 0)
                    iProcess |= Compare(fGasFlowAverage, s.fGasFlowUpperLimit, s.fGasFlowLowerLimit, GlobalVariables.OVER_GAS, GlobalVariables.UNDER_GAS);
                if (bAux && (s.bSASensorEnable & GlobalVariables.SA_AUX_ENABLE) != 0)
                    iProcess |= Compare(fAuxSensorAverage, s.fAuxSensorUpperLimit, s.fAuxSensorLowerLimit, GlobalVariables.OVER_AUX, GlobalVariables.UNDER_AUX);
                if ((s.bSASensorEnable & GlobalVariables.SA_BCKGND_CURRENT_ENABLE) != 0)
                    iSA |= Compare(sSACurrent.fBckgndCurrentLocalAverage, s.fAverageBckgndCurrentUpperLimit, s.fAverageBckgndCurrentLowerLimit, GlobalVariables.OVER_BCKGND_CURRENT, GlobalVariables.UNDER_BCKGND_CURRENT);
                if ((s.bSASensorEnable & GlobalVariables.SA_BCKGND_VOLTAGE_ENABLE) != 0)
                    iSA |= Compare(sSAVoltage.fBckgndVoltageLocalAverage, s.fAverageBckgndVoltageUpperLimit, s.fAverageBckgndVoltageLowerLimit, GlobalVariables.OVER_BCKGND_VOLTAGE, GlobalVariables.UNDER_BCKGND_VOLTAGE);
                if (!bGMAW && (s.bSAFeatureEnable & GlobalVariables.SA_PW_ENABLE) != 0)
                    iProcess |= Compare(sSACurrent.fPWLocal, s.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit, s.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit, GlobalVariables.OVER_PW, GlobalVariables.UNDER_PW);
                if (!bGMAW && (s.bSAFeatureEnable & GlobalVariables.SA_PPS_ENABLE) != 0)
                    iProcess |= Compare(sSACurrent.fPPSLocal, s.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit, s.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit, GlobalVariables.OVER_PPS, GlobalVariables.UNDER_PPS);
                if ((s.bSAFeatureEnable & GlobalVariables.SA_POWER_INPUT_ENABLE) != 0)
                    iSA |= Compare(fPowerInput, s.fPIUpperLimit, s.fPILowerLimit, GlobalVariables.OVER_PI, GlobalVariables.UNDER_PI);
                if ((s.bSAFeatureEnable & GlobalVariables.SA_SC_FREQ_ENABLE) != 0)
                    iSA |= Compare(sSAVoltage.fShortCircuitFrequency, s.fSCFUpperLimit, s.fSCFLowerLimit, GlobalVariables.OVER_SCF, GlobalVariables.UNDER_SCF);
            }
            bCurrentWindowsSPProcessDeviation = (byte)iSP;
            usCurrentWindowProcessDeviation = (ushort)iProcess;
            usCurrentWindowSAProcessDeviation = (ushort)iSA;
            bSPTempProcessDeviation |= (byte)iSP;
            usTempProcessDeviation |= (ushort)iProcess;
            usTempSAProcessDeviation |= (ushort)iSA;
            for (int i = 0; i < 16; i++)
            {
                if ((iProcess & (1 << i)) != 0) iProcessCount[i]++;
                if ((iSA & (1 << i)) != 0) iSAProcessCount[i]++;
                if (i < 8 && (iSP & (1 << i)) != 0) iSPProcessCount[i]++;
            }

            sSACurrent.iCurrentUpperMarginCalculatedAsPercent = Margin(fCurrent, fCurrentUpper, true);
            sSACurrent.iCurrentLowerMarginCalculatedAsPercent = Margin(fCurrent, fCurrentLower, false);
            sSAVoltage.iVoltageUpperMarginCalculatedAsPercent = Margin(fVoltage, fVoltageUpper, true);
            sSAVoltage.iVoltageLowerMarginCalculatedAsPercent = Margin(fVoltage, fVoltageLower, false);
            sSAWireSpeed.iWireSpeedUpperMarginCalculatedAsPercent = Margin(fWireSpeedAverage, s.fWireSpeedUpperLimit, true);
            sSAWireSpeed.iWireSpeedLowerMarginCalculatedAsPercent = Margin(fWireSpeedAverage, s.fWireSpeedLowerLimit, false);
            sSAGasFlow.iGasFlowUpperMarginCalculatedAsPercent = bGas ? Margin(fGasFlowAverage, s.fGasFlowUpperLimit, true) : 0;
            sSAGasFlow.iGasFlowLowerMarginCalculatedAsPercent = bGas ? Margin(fGasFlowAverage, s.fGasFlowLowerLimit, false) : 0;
            sSAAuxSensor.iAuxSensorUpperMarginCalculatedAsPercent = bAux ? Margin(fAuxSensorAverage, s.fAuxSensorUpperLimit, true) : 0;
            sSAAuxSensor.iAuxSensorLowerMarginCalculatedAsPercent = bAux ? Margin(fAuxSensorAverage, s.fAuxSensorLowerLimit, false) : 0;
            sSACurrent.bCurrentUpperMarginMax = Math.Max(sSACurrent.bCurrentUpperMarginMax, (byte)sSACurrent.iCurrentUpperMarginCalculatedAsPercent);
            sSACurrent.bCurrentLowerMarginMax = Math.Max(sSACurrent.bCurrentLowerMarginMax, (byte)sSACurrent.iCurrentLowerMarginCalculatedAsPercent);
            sSAVoltage.bVoltageUpperMarginMax = Math.Max(sSAVoltage.bVoltageUpperMarginMax, (byte)sSAVoltage.iVoltageUpperMarginCalculatedAsPercent);
            sSAVoltage.bVoltageLowerMarginMax = Math.Max(sSAVoltage.bVoltageLowerMarginMax, (byte)sSAVoltage.iVoltageLowerMarginCalculatedAsPercent);
            sSAWireSpeed.bWireSpeedUpperMarginMax = Math.Max(sSAWireSpeed.bWireSpeedUpperMarginMax, (byte)sSAWireSpeed.iWireSpeedUpperMarginCalculatedAsPercent);
            sSAWireSpeed.bWireSpeedLowerMarginMax = Math.Max(sSAWireSpeed.bWireSpeedLowerMarginMax, (byte)sSAWireSpeed.iWireSpeedLowerMarginCalculatedAsPercent);
            sSAGasFlow.bGasFlowUpperMarginMax = Math.Max(sSAGasFlow.bGasFlowUpperMarginMax, (byte)sSAGasFlow.iGasFlowUpperMarginCalculatedAsPercent);
            sSAGasFlow.bGasFlowLowerMarginMax = Math.Max(sSAGasFlow.bGasFlowLowerMarginMax, (byte)sSAGasFlow.iGasFlowLowerMarginCalculatedAsPercent);
            sSAAuxSensor.bAuxSensorUpperMarginMax = Math.Max(sSAAuxSensor.bAuxSensorUpperMarginMax, (byte)sSAAuxSensor.iAuxSensorUpperMarginCalculatedAsPercent);
            sSAAuxSensor.bAuxSensorLowerMarginMax = Math.Max(sSAAuxSensor.bAuxSensorLowerMarginMax, (byte)sSAAuxSensor.iAuxSensorLowerMarginCalculatedAsPercent);
        }

        /// <summary>
        /// The arc is off: the last window is measured, the weld's statistics, consumption and
        /// fault words are made, and the weld goes to part tracking, its joint, the PC client
        /// (weld report and feature set), the OPC gateway (weld end report), the PLC (weld result
        /// bytes, WeldEndHS, WeldResult on a fault) and the power source (weld result). An arc that
        /// part tracking rejects it reports to the PLC and the power source itself. Then the next
        /// weld of the part is the active one.
        /// </summary>
        private void EndWeld()
        {
            if (iWin > 0)
            {
                EndWindow();
            }
            bWeldState = false;
            GlobalVariables.bGlobalENABLE_SIMULATOR = false;
            GlobalVariables.bGlobalSimulatedForceWeldEnd = false;
            CalculateWeld();
            JudgeWeld();

            GlobalVariables.bWeldActivityBetweenRESYNCH = true;
            GlobalVariables.bWeldActivityBetweenJOIN_NEXT = true;
            GlobalVariables.iWorkingWeldNumber = GlobalVariables.usWeldNumber;
            ushort usWeldNumber = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].usWeldNumber;
            GlobalVariables.objPartTracking.HandlePartTracking();
            if (GlobalVariables.iWorkingWeldNumber < 0xFFFC)
            {
                // A weld that part tracking took for the clamped part: the panel shows its results.
                GlobalVariables.objPartTracking.bFirstWeldDone = GlobalVariables.objPartTracking.bClampState;
                for (int i = 0; i < GlobalVariables.lJointList.Count; i++)
                {
                    if (GlobalVariables.lJointList[i].usWeldNumber == usWeldNumber)
                    {
                        GlobalVariables.lJointList[i].CombineWelds(this);
                        break;
                    }
                }
            }
            Program.objARClientMessageHandler.BuildWeldReport(this, DateTime.Now, usWeldIndex);
            Program.objARClientMessageHandler.BuildFSMessage(this);
            Program.objOPCMessageHandler.SendWeldEndReport(this);

            byte bControl = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte0 & ~GlobalVariables.bRTAtEIPControlByte0_WeldActive);
            if ((bControl & GlobalVariables.bRTAtEIPControlByte0_WeldEndHS) == 0)
            {
                Program.objRTA460MessageHandler.RTA_SetWeldFaults();
                bControl |= GlobalVariables.bRTAtEIPControlByte0_WeldEndHS;
                if (usProcessFault != 0 || usSAProcessFault != 0 || bSPProcessFault != 0 || bSPProcessFault2 != 0)
                {
                    bControl |= GlobalVariables.bRTAtEIPControlByte0_WeldResult;
                }
                GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                Program.dNet1.ReportWeldResult();
            }
            else
            {
                GlobalVariables.sRTAtEIPStruct.bControlByte0 = bControl;
                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            }
            // Part tracking moved the active weld on: the next weld's number, and its join, are
            // taken once this weld has been reported under its own.
            GlobalVariables.objPartTracking.ExtractNextWeldInfo();
        }

        /// <summary>
        /// The weld's statistics from all its samples (averages, RMS, standard deviations) and
        /// from its windows (local maximum and minimum, peak and background averages), its arc
        /// time in tenths of a second, and the wire (in), gas (ft3) and deposition (g) it used.
        /// </summary>
        private void CalculateWeld()
        {
            int n = iWeldSamples;
            uiArcDuration = iSampleRate > 0 ? (uint)(((long)n * 10 + iSampleRate / 2) / iSampleRate) : 0;
            float fWindows = iWindows == 0 ? 1f : iWindows;
            float fSeconds = iSampleRate > 0 && n > 0 ? (float)n / iSampleRate : 1f;

            sSACurrent.fGlobalCurrentAverage = Average(dSumI, n);
            sSACurrent.fGlobalCurrentRMS = (float)Math.Sqrt(Average(dSumI2, n));
            sSACurrent.fGlobalCurrentLocalMaximumAverage = (float)(dSumMaxI / fWindows);
            sSACurrent.fGlobalCurrentLocalMinimumAverage = (float)(dSumMinI / fWindows);
            sSACurrent.fGlobalPeakCurrentAverage = (float)(dSumPeakI / fWindows);
            sSACurrent.fGlobalBckgndCurrentAvg = (float)(dSumBckI / fWindows);
            sSACurrent.fGlobalPPS = iPulses / fSeconds;
            sSACurrent.fGlobalPW = iPulses > 0 ? 1000f * iPulseSamples / iPulses / iSampleRate : 0f;
            sSAVoltage.fGlobalVoltageAverage = Average(dSumV, n);
            sSAVoltage.fGlobalVoltageRMS = (float)Math.Sqrt(Average(dSumV2, n));
            sSAVoltage.fGlobalVoltageLocalMaximumAverage = (float)(dSumMaxV / fWindows);
            sSAVoltage.fGlobalVoltageLocalMinimumAverage = (float)(dSumMinV / fWindows);
            sSAVoltage.fGlobalPeakVoltageAverage = (float)(dSumPeakV / fWindows);
            sSAVoltage.fGlobalBckgndVoltageAvg = (float)(dSumBckV / fWindows);
            sSAVoltage.fGlobalShortCircuitFrequency = iShortCircuits / fSeconds;
            sSAWireSpeed.fGlobalWireSpeedAverage = Average(dSumW, n);
            sSAWireSpeed.fGlobalWireSpeedStandardDeviation = Deviation(dSumW, dSumW2, n);
            sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage = (float)(dSumMaxW / fWindows);
            sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage = (float)(dSumMinW / fWindows);
            sSAGasFlow.fGlobalGasFlowAverage = Average(dSumG, iGasSamples);
            sSAGasFlow.fGlobalGasFlowStandardDeviation = Deviation(dSumG, dSumG2, iGasSamples);
            sSAGasFlow.fGlobalGasFlowLocalMaximumAverage = iGasWindows == 0 ? 0f : (float)(dSumMaxG / iGasWindows);
            sSAGasFlow.fGlobalGasFlowLocalMinimumAverage = iGasWindows == 0 ? 0f : (float)(dSumMinG / iGasWindows);
            sSAAuxSensor.fGlobalAuxSensorAverage = Average(dSumA, iAuxSamples);
            sSAAuxSensor.fGlobalAuxSensorStandardDeviation = Deviation(dSumA, dSumA2, iAuxSamples);
            sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage = iAuxWindows == 0 ? 0f : (float)(dSumMaxA / iAuxWindows);
            sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage = iAuxWindows == 0 ? 0f : (float)(dSumMinA / iAuxWindows);
            sSAGeneral.fGlobalPowerInput = Average(dSumP, n);
            sSAGeneral.fGlobalPowerInputRMS = (float)Math.Sqrt(Average(dSumP2, n));
            sSAGeneral.fGlobalPowerInputLocalMaximumAverage = (float)(dSumMaxP / fWindows);
            sSAGeneral.fGlobalPowerInputLocalMinimumAverage = (float)(dSumMinP / fWindows);
            // The surge: the highest gas flow of the weld's first second, and how long (tenths of
            // a second) the gas flow of that second stayed above the weld's average.
            int iSurge = 0;
            foreach (float fGas in lSurgeGas)
            {
                sSAGeneral.fGasPeakSurge = Math.Max(sSAGeneral.fGasPeakSurge, fGas);
                iSurge += fGas > sSAGasFlow.fGlobalGasFlowAverage ? 1 : 0;
            }
            sSAGeneral.bGasPeakSurgeDuration = iSampleRate > 0 ? (byte)Math.Min(255, iSurge * 10 / iSampleRate) : (byte)0;
            // One power input average per weld: a joint's power input is the mean of its welds'.
            fPowerInput = sSAGeneral.fGlobalPowerInput;
            fPowerInputSums = n > 0 ? 1f : 0f;

            fWireUsedbyWeld = sSAWireSpeed.fGlobalWireSpeedAverage * uiArcDuration / 600f;
            fGasUsedbyWeld = sSAGasFlow.fGlobalGasFlowAverage * uiArcDuration / 36000f;
            float fDiameter = GlobalVariables.fWireDiameterAxcessE > 0f ? GlobalVariables.fWireDiameterAxcessE : GlobalVariables.iWireDiameterDefault / 1000f;
            float fDensity = GlobalVariables.fWireDensityAxcessE > 0f ? GlobalVariables.fWireDensityAxcessE : GlobalVariables.fWireDensityDefault;
            fWireDepositionbyWeldInGrams = fWireUsedbyWeld * (float)Math.PI * fDiameter * fDiameter / 4f * fDensity * GRAMS_PER_POUND;
        }

        /// <summary>
        /// The share of the weld's windows out of each limit, and the fault and warning words: a
        /// bit is set when its share exceeds the schedule's fault (warning) percentage, or, with
        /// a percentage of 0, when any window deviated. Arc time and deposition are judged against
        /// the weld's limits as JointClass judges a joint's.
        /// </summary>
        private void JudgeWeld()
        {
            WeldSchedule s = objSchedule;
            bSPVoltageUpperFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_OVER_VOLTAGE);
            bSPVoltageLowerFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_UNDER_VOLTAGE);
            bSPCurrentUpperFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_OVER_CURRENT);
            bSPCurrentLowerFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_UNDER_CURRENT);
            bSPGasFlowUpperFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_OVER_GAS);
            bSPGasFlowLowerFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_UNDER_GAS);
            bSPWireSpeedUpperFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_OVER_WIRE);
            bSPWireSpeedLowerFaultPercent = Percent(iSPProcessCount, GlobalVariables.SP_UNDER_WIRE);
            bSAVoltageUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_VOLTAGE);
            bSAVoltageLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_VOLTAGE);
            bSACurrentUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_CURRENT);
            bSACurrentLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_CURRENT);
            bSAGasFlowUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_GAS);
            bSAGasFlowLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_GAS);
            bSAWireSpeedUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_WIRE);
            bSAWireSpeedLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_WIRE);
            bSAAuxSensorUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_AUX);
            bSAAuxSensorLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_AUX);
            bPPSUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_PPS);
            bPPSLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_PPS);
            bPWUpperFaultPercent = Percent(iProcessCount, GlobalVariables.OVER_PW);
            bPWLowerFaultPercent = Percent(iProcessCount, GlobalVariables.UNDER_PW);
            bPIUpperFaultPercent = Percent(iSAProcessCount, GlobalVariables.OVER_PI);
            bPILowerFaultPercent = Percent(iSAProcessCount, GlobalVariables.UNDER_PI);
            bSCFUpperFaultPercent = Percent(iSAProcessCount, GlobalVariables.OVER_SCF);
            bSCFLowerFaultPercent = Percent(iSAProcessCount, GlobalVariables.UNDER_SCF);
            bBckgndCurrentUpperFaultPercent = Percent(iSAProcessCount, GlobalVariables.OVER_BCKGND_CURRENT);
            bBckgndCurrentLowerFaultPercent = Percent(iSAProcessCount, GlobalVariables.UNDER_BCKGND_CURRENT);
            bBckgndVoltageUpperFaultPercent = Percent(iSAProcessCount, GlobalVariables.OVER_BCKGND_VOLTAGE);
            bBckgndVoltageLowerFaultPercent = Percent(iSAProcessCount, GlobalVariables.UNDER_BCKGND_VOLTAGE);

            bSPProcessFault = (byte)Exceeding(iSPProcessCount, s.bFaultPercentageSP);
            bSPProcessWarning = (byte)Exceeding(iSPProcessCount, s.bWarningPercentageSP);
            usProcessFault = (ushort)Exceeding(iProcessCount, s.bFaultPercentageSA);
            usProcessWarning = (ushort)Exceeding(iProcessCount, s.bWarningPercentageSA);
            usSAProcessFault = (ushort)Exceeding(iSAProcessCount, s.bFaultPercentageSA);
            usSAProcessWarning = (ushort)Exceeding(iSAProcessCount, s.bWarningPercentageSA);
            bSPProcessFault2 = 0;
            bSPProcessWarning2 = 0;

            Weld objWeld = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex];
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4 || (GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) != 0
                || (objWeld.bGeneralWeldOptions & 1) != 0)
            {
                return;
            }
            if ((objWeld.bTestEnable & GlobalVariables.SP_ARC_TIME_ENABLE) != 0 && uiArcDuration > GlobalVariables.bWorkingFalseArcStartValue)
            {
                if (uiArcDuration > DurationLimit(objWeld.fDurationUpperLimit))
                    usProcessFault |= GlobalVariables.OVER_ARC_TIME;
                if (uiArcDuration < DurationLimit(objWeld.fDurationLowerLimit))
                    usProcessFault |= GlobalVariables.UNDER_ARC_TIME;
            }
            if ((objWeld.bTestEnable & GlobalVariables.SP_DEPOSITION_ENABLE) != 0 && uiArcDuration > GlobalVariables.bWorkingFalseArcStartValue)
            {
                if (fWireDepositionbyWeldInGrams > objWeld.fDepositionUpperLimit)
                    bSPProcessFault2 |= GlobalVariables.SP_OVER_DEPOSITION;
                if (fWireDepositionbyWeldInGrams < objWeld.fDepositionLowerLimit)
                    bSPProcessFault2 |= GlobalVariables.SP_UNDER_DEPOSITION;
            }
        }

        /// <summary>
        /// A duration limit in tenths of a second, read as JointClass reads it: a limit of 32768
        /// or more gives (limit &amp; 32767) * 60.
        /// </summary>
        private static float DurationLimit(float fLimit)
        {
            return fLimit < 32768f ? fLimit : ((int)fLimit & 32767) * 60;
        }

        private static int Compare(float fValue, float fUpper, float fLower, int iOver, int iUnder)
        {
            if (fValue > fUpper)
                return iOver;
            if (fValue < fLower)
                return iUnder;
            return 0;
        }

        private static int Margin(float fValue, float fLimit, bool bUpper)
        {
            if (fLimit <= 0f || (bUpper ? fValue <= fLimit : fValue >= fLimit))
                return 0;
            return (int)Math.Min(255f, Math.Abs(fValue - fLimit) * 100f / fLimit);
        }

        private byte Percent(int[] iCounts, int iBit)
        {
            int i = 0;
            while ((1 << i) != iBit)
                i++;
            return iWindows == 0 ? (byte)0 : (byte)(iCounts[i] * 100 / iWindows);
        }

        private int Exceeding(int[] iCounts, byte bPercentage)
        {
            int iWord = 0;
            for (int i = 0; i < iCounts.Length; i++)
            {
                if (iCounts[i] > 0 && (bPercentage == 0 || iCounts[i] * 100 > bPercentage * iWindows))
                    iWord |= 1 << i;
            }
            return iWord;
        }

        private static float Average(double dSum, int n)
        {
            return n == 0 ? 0f : (float)(dSum / n);
        }

        private static float Deviation(double dSum, double dSquares, int n)
        {
            if (n == 0)
                return 0f;
            double dMean = dSum / n;
            return (float)Math.Sqrt(Math.Max(0.0, dSquares / n - dMean * dMean));
        }

        private static void Measure(float[] fValues, int n, out float fAverage, out float fMaximum, out float fMinimum)
        {
            double dSum = 0;
            fMaximum = float.MinValue;
            fMinimum = float.MaxValue;
            for (int i = 0; i < n; i++)
            {
                dSum += fValues[i];
                fMaximum = Math.Max(fMaximum, fValues[i]);
                fMinimum = Math.Min(fMinimum, fValues[i]);
            }
            fAverage = (float)(dSum / n);
        }

        private static float StandardDeviation(float[] fValues, int n, float fAverage)
        {
            double dSum = 0;
            for (int i = 0; i < n; i++)
            {
                dSum += (fValues[i] - fAverage) * (fValues[i] - fAverage);
            }
            return (float)Math.Sqrt(dSum / n);
        }

        /// <summary>
        /// The averages of the samples above the average (peak; the average itself when none is)
        /// and of those at or below it (background); returns how many are above.
        /// </summary>
        private static int SplitAtAverage(float[] fValues, int n, float fAverage, out float fPeak, out float fBackground)
        {
            double dPeak = 0, dBackground = 0;
            int iAbove = 0;
            for (int i = 0; i < n; i++)
            {
                if (fValues[i] > fAverage)
                {
                    dPeak += fValues[i];
                    iAbove++;
                }
                else
                {
                    dBackground += fValues[i];
                }
            }
            fPeak = iAbove > 0 ? (float)(dPeak / iAbove) : fAverage;
            fBackground = iAbove < n ? (float)(dBackground / (n - iAbove)) : fAverage;
            return iAbove;
        }
    }
}
