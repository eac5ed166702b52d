/*
 * Accumulates per-weld results from WeldProcess objects into one joint-level summary, then derives
 * joint averages and fault bits from the totals. CombineWelds runs once per weld. It adds arc
 * time, deposition and weighted sums, keeps running extremes and margin maxima, and ORs the weld's
 * fault and warning words in. FinalizeJoint divides each sum by total arc time (power input by its
 * own weight total). Then, depending on the weld's option bits in the current part, it clears the
 * fault words and rebuilds them through RecalculateSPFaults, RecalculateSAFaults and
 * ReCheckDurationAndDepositionFault, in that order. bJointReportSent links the two: CombineWelds
 * clears it and FinalizeJoint sets it, so finalizing twice without a new weld does nothing.
 */
namespace WeldMonitoringModule
{
    /// <summary>
    /// Every field is public and mutable. The live values and the *Sum totals must stay in step, so
    /// changes to either should go through CombineWelds and FinalizeJoint rather than direct
    /// writes.
    /// </summary>
    public class JointClass
    {
        /// <summary>
        /// Cleared by every CombineWelds call and set by FinalizeJoint. While it is true,
        /// FinalizeJoint returns at once, so a joint is finalized once per batch of added welds.
        /// </summary>
        public bool bJointReportSent;
        /// <summary>
        /// Counts CombineWelds calls since construction. FinalizeJoint reads it only to skip
        /// rebuilding faults when at most one weld was combined and option bit 2 is clear.
        /// </summary>
        public ushort uiWeldCount;
        public ushort usWeldNumber;
        /// <summary>
        /// Total arc duration of all combined welds. It is the divisor for every time-weighted mean
        /// and the value the duration limits are checked against.
        /// </summary>
        public uint iArcTime;
        /// <summary>
        /// Running total of each weld's wire deposition. It is compared as a total, not averaged,
        /// against the weld's deposition limits.
        /// </summary>
        public float fDepositionInGrams;
        /// <summary>
        /// Before FinalizeJoint runs, the averaged fields of these structs hold initial or stale
        /// values. Only their local maximum/minimum and margin-max fields are updated live by
        /// CombineWelds.
        /// </summary>
        public WeldProcess.SA_CURRENT sSACurrent;
        public WeldProcess.SA_VOLTAGE sSAVoltage;
        public WeldProcess.SA_WIRE_SPEED sSAWireSpeed;
        public WeldProcess.SA_GAS_FLOW sSAGasFlow;
        public WeldProcess.SA_AUX_SENSOR sSAAuxSensor;
        public WeldProcess.SA_GENERAL sSAGeneral;
        /// <summary>
        /// Sum of each weld's fPowerInputSums, used as the weight total that the joint power input
        /// is divided by.
        /// </summary>
        public float fPowerInputSums;
        /// <summary>
        /// Joint fault percentages. FinalizeJoint writes each one as the arc-time-weighted mean of
        /// the matching per-weld value, and the Recalculate methods compare it with the schedule's
        /// fault percentage.
        /// </summary>
        public float fSPCurrentUpperFaultPercent;
        public float fSPCurrentLowerFaultPercent;
        public float fSPVoltageUpperFaultPercent;
        public float fSPVoltageLowerFaultPercent;
        public float fSPWireSpeedUpperFaultPercent;
        public float fSPWireSpeedLowerFaultPercent;
        public float fSPGasFlowUpperFaultPercent ;
        public float fSPGasFlowLowerFaultPercent ;
        public float fSACurrentUpperFaultPercent ;
        public float fSACurrentLowerFaultPercent ;
        public float fSAVoltageUpperFaultPercent ;
        public float fSAVoltageLowerFaultPercent ;
        public float fSAWireSpeedUpperFaultPercent ;
        public float fSAWireSpeedLowerFaultPercent ;
        public float fSAGasFlowUpperFaultPercent ;
        public float fSAGasFlowLowerFaultPercent ;
        public float fSAAuxSensorUpperFaultPercent ;
        public float fSAAuxSensorLowerFaultPercent ;
        public float fBckgndCurrentUpperFaultPercent;
        public float fBckgndCurrentLowerFaultPercent;
        public float fBckgndVoltageUpperFaultPercent;
        public float fBckgndVoltageLowerFaultPercent;
        public float fPPSUpperFaultPercent;
        public float fPPSLowerFaultPercent;
        public float fPWUpperFaultPercent;
        public float fPWLowerFaultPercent;
        public float fPIUpperFaultPercent;
        public float fPILowerFaultPercent;
        public float fSCFUpperFaultPercent;
        public float fSCFLowerFaultPercent;
        /// <summary>
        /// Fault and warning bit words. CombineWelds ORs every weld's words in. FinalizeJoint may
        /// clear the four fault words and rebuild them, while the four warning words keep the OR of
        /// all welds.
        /// </summary>
        public ushort usProcessFault;
        public ushort usSAProcessFault;
        public byte bSPProcessFault;
        public byte bSPProcessFault2;
        public ushort usProcessWarning;
        public ushort usSAProcessWarning;
        public byte bSPProcessWarning;
        public byte bSPProcessWarning2;

        /// <summary>
        /// Accumulators: each holds the sum of a per-weld value times that weld's arc duration
        /// (power input: times its power weight). Dividing by iArcTime in FinalizeJoint turns them
        /// into means, and they are never reset after construction.
        /// </summary>
        public WeldProcess.SA_CURRENT sSACurrentSum;
        public WeldProcess.SA_VOLTAGE sSAVoltageSum;
        public WeldProcess.SA_WIRE_SPEED sSAWireSpeedSum;
        public WeldProcess.SA_GAS_FLOW sSAGasFlowSum;
        public WeldProcess.SA_AUX_SENSOR sSAAuxSensorSum;
        public WeldProcess.SA_GENERAL sSAGeneralSum;
        public float fSPCurrentUpperFaultPercentSum;
        public float fSPCurrentLowerFaultPercentSum;
        public float fSPVoltageUpperFaultPercentSum;
        public float fSPVoltageLowerFaultPercentSum;
        public float fSPWireSpeedUpperFaultPercentSum;
        public float fSPWireSpeedLowerFaultPercentSum;
        public float fSPGasFlowUpperFaultPercentSum;
        public float fSPGasFlowLowerFaultPercentSum;
        public float fSACurrentUpperFaultPercentSum;
        public float fSACurrentLowerFaultPercentSum;
        public float fSAVoltageUpperFaultPercentSum;
        public float fSAVoltageLowerFaultPercentSum;
        public float fSAWireSpeedUpperFaultPercentSum;
        public float fSAWireSpeedLowerFaultPercentSum;
        public float fSAGasFlowUpperFaultPercentSum;
        public float fSAGasFlowLowerFaultPercentSum;
        public float fSAAuxSensorUpperFaultPercentSum;
        public float fSAAuxSensorLowerFaultPercentSum;
        public float fBckgndCurrentUpperFaultPercentSum;
        public float fBckgndCurrentLowerFaultPercentSum;
        public float fBckgndVoltageUpperFaultPercentSum;
        public float fBckgndVoltageLowerFaultPercentSum;
        public float fPPSUpperFaultPercentSum;
        public float fPPSLowerFaultPercentSum;
        public float fPWUpperFaultPercentSum;
        public float fPWLowerFaultPercentSum;
        public float fPIUpperFaultPercentSum;
        public float fPILowerFaultPercentSum;
        public float fSCFUpperFaultPercentSum;
        public float fSCFLowerFaultPercentSum;

        /// <summary>
        /// Starts every total, average and fault word at zero, except the local-minimum fields.
        /// Those start at 2000 or 200 so the first weld's smaller minimum replaces them. sSAGeneral
        /// and sSAGeneralSum are not assigned here and keep their default values.
        /// </summary>
        public JointClass()
        {
            bJointReportSent = false;

            uiWeldCount = 0;
            usWeldNumber = 0;
            iArcTime = 0;
            fDepositionInGrams = 0f;

            sSACurrent.bCurrentLowerMarginMax = 0;
            sSACurrent.bCurrentUpperMarginMax = 0;
            sSACurrent.fGlobalBckgndCurrentAvg = 0f;
            sSACurrent.fGlobalCurrentAverage = 0f;
            sSACurrent.fGlobalCurrentLocalMaximumAverage = 0f;
            // High start value for the running minimum. For example, a weld reporting a local
            // minimum of 150 replaces 2000, but a weld reporting 2500 leaves 2000 in place.
            sSACurrent.fGlobalCurrentLocalMinimumAverage = 2000f;
            sSACurrent.fGlobalCurrentRMS = 0f;
            sSACurrent.fGlobalPeakCurrentAverage = 0f;
            sSACurrent.fGlobalPPS = 0f;
            sSACurrent.fGlobalPW = 0f;

            sSAVoltage.bVoltageLowerMarginMax = 0;
            sSAVoltage.bVoltageUpperMarginMax = 0;
            sSAVoltage.fGlobalBckgndVoltageAvg = 0f;
            sSAVoltage.fGlobalPeakVoltageAverage = 0f;
            sSAVoltage.fGlobalShortCircuitFrequency = 0f;
            sSAVoltage.fGlobalVoltageAverage = 0f;
            sSAVoltage.fGlobalVoltageLocalMaximumAverage = 0f;
            sSAVoltage.fGlobalVoltageLocalMinimumAverage = 200f;
            sSAVoltage.fGlobalVoltageRMS = 0f;

            sSAWireSpeed.bWireSpeedLowerMarginMax = 0;
            sSAWireSpeed.bWireSpeedUpperMarginMax = 0;
            sSAWireSpeed.fGlobalWireSpeedAverage = 0f;
            sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage = 0f;
            sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage = 2000f;
            sSAWireSpeed.fGlobalWireSpeedStandardDeviation = 0f;

            sSAGasFlow.bGasFlowLowerMarginMax = 0;
            sSAGasFlow.bGasFlowUpperMarginMax = 0;
            sSAGasFlow.fGlobalGasFlowAverage = 0f;
            sSAGasFlow.fGlobalGasFlowLocalMaximumAverage = 0f;
            sSAGasFlow.fGlobalGasFlowLocalMinimumAverage = 200f;
            sSAGasFlow.fGlobalGasFlowStandardDeviation = 0f;

            sSAAuxSensor.bAuxSensorLowerMarginMax = 0;
            sSAAuxSensor.bAuxSensorUpperMarginMax = 0;
            sSAAuxSensor.fGlobalAuxSensorAverage = 0f;
            sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage = 0f;
            sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage = 2000f;
            sSAAuxSensor.fGlobalAuxSensorStandardDeviation = 0f;

            fPowerInputSums = 0f;
            fSPCurrentUpperFaultPercent = 0f;
            fSPCurrentLowerFaultPercent = 0f;
            fSPVoltageUpperFaultPercent = 0f;
            fSPVoltageLowerFaultPercent = 0f;
            fSPWireSpeedUpperFaultPercent = 0f;
            fSPWireSpeedLowerFaultPercent = 0f;
            fSPGasFlowUpperFaultPercent = 0f;
            fSPGasFlowLowerFaultPercent = 0f;
            fSACurrentUpperFaultPercent = 0f;
            fSACurrentLowerFaultPercent = 0f;
            fSAVoltageUpperFaultPercent = 0f;
            fSAVoltageLowerFaultPercent = 0f;
            fSAWireSpeedUpperFaultPercent = 0f;
            fSAWireSpeedLowerFaultPercent = 0f;
            fSAGasFlowUpperFaultPercent = 0f;
            fSAGasFlowLowerFaultPercent = 0f;
            fSAAuxSensorUpperFaultPercent = 0f;
            fSAAuxSensorLowerFaultPercent = 0f;
            fBckgndCurrentUpperFaultPercent = 0f;
            fBckgndCurrentLowerFaultPercent = 0f;
            fBckgndVoltageUpperFaultPercent = 0f;
            fBckgndVoltageLowerFaultPercent = 0f;
            fPPSUpperFaultPercent = 0f;
            fPPSLowerFaultPercent = 0f;
            fPWUpperFaultPercent = 0f;
            fPWLowerFaultPercent = 0f;
            fPIUpperFaultPercent = 0f;
            fPILowerFaultPercent = 0f;
            fSCFUpperFaultPercent = 0f;
            fSCFLowerFaultPercent = 0f;
            usProcessFault = 0;
            usSAProcessFault = 0;
            bSPProcessFault = 0;
            bSPProcessFault2 = 0;
            usProcessWarning = 0;
            usSAProcessWarning = 0;
            bSPProcessWarning = 0;
            bSPProcessWarning2 = 0;

            // Only the fields that CombineWelds accumulates into are zeroed here. The extreme and
            // margin fields of the Sum structs take no part in the sums.
            sSACurrentSum.fGlobalBckgndCurrentAvg = 0f;
            sSACurrentSum.fGlobalCurrentAverage = 0f;
            sSACurrentSum.fGlobalCurrentRMS = 0f;
            sSACurrentSum.fGlobalPeakCurrentAverage = 0f;
            sSACurrentSum.fGlobalPPS = 0f;
            sSACurrentSum.fGlobalPW = 0f;
            sSAVoltageSum.fGlobalBckgndVoltageAvg = 0f;
            sSAVoltageSum.fGlobalPeakVoltageAverage = 0f;
            sSAVoltageSum.fGlobalShortCircuitFrequency = 0f;
            sSAVoltageSum.fGlobalVoltageAverage = 0f;
            sSAVoltageSum.fGlobalVoltageRMS = 0f;
            sSAWireSpeedSum.fGlobalWireSpeedAverage = 0f;
            sSAWireSpeedSum.fGlobalWireSpeedStandardDeviation = 0f;
            sSAGasFlowSum.fGlobalGasFlowAverage = 0f;
            sSAGasFlowSum.fGlobalGasFlowStandardDeviation = 0f;
            sSAAuxSensorSum.fGlobalAuxSensorAverage = 0f;
            sSAAuxSensorSum.fGlobalAuxSensorStandardDeviation = 0f;
            fSPCurrentUpperFaultPercentSum = 0f;
            fSPCurrentLowerFaultPercentSum = 0f;
            fSPVoltageUpperFaultPercentSum = 0f;
            fSPVoltageLowerFaultPercentSum = 0f;
            fSPWireSpeedUpperFaultPercentSum = 0f;
            fSPWireSpeedLowerFaultPercentSum = 0f;
            fSPGasFlowUpperFaultPercentSum = 0f;
            fSPGasFlowLowerFaultPercentSum = 0f;
            fSACurrentUpperFaultPercentSum = 0f;
            fSACurrentLowerFaultPercentSum = 0f;
            fSAVoltageUpperFaultPercentSum = 0f;
            fSAVoltageLowerFaultPercentSum = 0f;
            fSAWireSpeedUpperFaultPercentSum = 0f;
            fSAWireSpeedLowerFaultPercentSum = 0f;
            fSAGasFlowUpperFaultPercentSum = 0f;
            fSAGasFlowLowerFaultPercentSum = 0f;
            fSAAuxSensorUpperFaultPercentSum = 0f;
            fSAAuxSensorLowerFaultPercentSum = 0f;
            fBckgndCurrentUpperFaultPercentSum = 0f;
            fBckgndCurrentLowerFaultPercentSum = 0f;
            fBckgndVoltageUpperFaultPercentSum = 0f;
            fBckgndVoltageLowerFaultPercentSum = 0f;
            fPPSUpperFaultPercentSum = 0f;
            fPPSLowerFaultPercentSum = 0f;
            fPWUpperFaultPercentSum = 0f;
            fPWLowerFaultPercentSum = 0f;
            fPIUpperFaultPercentSum = 0f;
            fPILowerFaultPercentSum = 0f;
            fSCFUpperFaultPercentSum = 0f;
            fSCFLowerFaultPercentSum = 0f;
        }

        /// <summary>
        /// Folds one finished weld into the joint. Totals and weighted sums grow, extremes keep the
        /// larger maximum and smaller minimum, margin maxima keep the larger value, and fault and
        /// warning words are ORed. The result therefore does not depend on the order welds are
        /// added, apart from float rounding. It computes no averages; FinalizeJoint must be called
        /// after the last weld.
        /// </summary>
        public void CombineWelds(WeldProcess objWeldProcess)
        {
            // Clearing the flag lets a later FinalizeJoint recompute with this weld included, even
            // if the joint was already finalized.
            bJointReportSent = false;

            uiWeldCount++;
            // uiArcDuration is both added here and used as the weight below, so iArcTime always
            // equals the total of the weights behind the time-weighted sums.
            iArcTime += objWeldProcess.uiArcDuration;
            // Deposition is summed without weighting, because it is a joint total rather than a
            // mean.
            fDepositionInGrams += objWeldProcess.fWireDepositionbyWeldInGrams;

            // Power input is weighted by each weld's fPowerInputSums, so the joint value is the
            // weighted sum divided by the sum of fPowerInputSums, not an arc-time average.
            fPowerInputSums += objWeldProcess.fPowerInputSums;
            sSAGeneralSum.fGlobalPowerInput += objWeldProcess.sSAGeneral.fGlobalPowerInput * objWeldProcess.fPowerInputSums;
            // Time weighting example: weld A has 100 units of arc time at an average current of
            // 200, and weld B has 300 at 240. They add 20000 and 72000. FinalizeJoint divides
            // 92000 by 400 to get 230, whereas a plain mean of the two welds would give 220.
            sSACurrentSum.fGlobalBckgndCurrentAvg += objWeldProcess.sSACurrent.fGlobalBckgndCurrentAvg * objWeldProcess.uiArcDuration;
            sSACurrentSum.fGlobalCurrentAverage += objWeldProcess.sSACurrent.fGlobalCurrentAverage * objWeldProcess.uiArcDuration;
            sSACurrentSum.fGlobalCurrentRMS += objWeldProcess.sSACurrent.fGlobalCurrentRMS * objWeldProcess.uiArcDuration;
            sSACurrentSum.fGlobalPeakCurrentAverage += objWeldProcess.sSACurrent.fGlobalPeakCurrentAverage * objWeldProcess.uiArcDuration;
            sSACurrentSum.fGlobalPPS += objWeldProcess.sSACurrent.fGlobalPPS * objWeldProcess.uiArcDuration;
            sSACurrentSum.fGlobalPW += objWeldProcess.sSACurrent.fGlobalPW * objWeldProcess.uiArcDuration;
            sSAVoltageSum.fGlobalBckgndVoltageAvg += objWeldProcess.sSAVoltage.fGlobalBckgndVoltageAvg * objWeldProcess.uiArcDuration;
            sSAVoltageSum.fGlobalPeakVoltageAverage += objWeldProcess.sSAVoltage.fGlobalPeakVoltageAverage * objWeldProcess.uiArcDuration;
            sSAVoltageSum.fGlobalShortCircuitFrequency += objWeldProcess.sSAVoltage.fGlobalShortCircuitFrequency * objWeldProcess.uiArcDuration;
            sSAVoltageSum.fGlobalVoltageAverage += objWeldProcess.sSAVoltage.fGlobalVoltageAverage * objWeldProcess.uiArcDuration;
            sSAVoltageSum.fGlobalVoltageRMS += objWeldProcess.sSAVoltage.fGlobalVoltageRMS * objWeldProcess.uiArcDuration;
            sSAWireSpeedSum.fGlobalWireSpeedAverage += objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage * objWeldProcess.uiArcDuration;
            // Standard deviations are weighted by arc time and summed linearly, exactly like the
            // averages.
            sSAWireSpeedSum.fGlobalWireSpeedStandardDeviation += objWeldProcess.sSAWireSpeed.fGlobalWireSpeedStandardDeviation * objWeldProcess.uiArcDuration;
            sSAGasFlowSum.fGlobalGasFlowAverage += objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage * objWeldProcess.uiArcDuration;
            sSAGasFlowSum.fGlobalGasFlowStandardDeviation += objWeldProcess.sSAGasFlow.fGlobalGasFlowStandardDeviation * objWeldProcess.uiArcDuration;
            sSAAuxSensorSum.fGlobalAuxSensorAverage += objWeldProcess.sSAAuxSensor.fGlobalAuxSensorAverage * objWeldProcess.uiArcDuration;
            sSAAuxSensorSum.fGlobalAuxSensorStandardDeviation += objWeldProcess.sSAAuxSensor.fGlobalAuxSensorStandardDeviation * objWeldProcess.uiArcDuration;
            // Per-weld fault percentages come from WeldProcess fields prefixed b and are weighted
            // by arc time. For example, a weld of 300 at 10 and one of 100 at 50 add 3000 and
            // 5000, which gives 8000 / 400 = 20 for the joint.
            fSPCurrentUpperFaultPercentSum += objWeldProcess.bSPCurrentUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSPCurrentLowerFaultPercentSum += objWeldProcess.bSPCurrentLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSPVoltageUpperFaultPercentSum += objWeldProcess.bSPVoltageUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSPVoltageLowerFaultPercentSum += objWeldProcess.bSPVoltageLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSPWireSpeedUpperFaultPercentSum += objWeldProcess.bSPWireSpeedUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSPWireSpeedLowerFaultPercentSum += objWeldProcess.bSPWireSpeedLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSPGasFlowUpperFaultPercentSum += objWeldProcess.bSPGasFlowUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSPGasFlowLowerFaultPercentSum += objWeldProcess.bSPGasFlowLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSACurrentUpperFaultPercentSum += objWeldProcess.bSACurrentUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSACurrentLowerFaultPercentSum += objWeldProcess.bSACurrentLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSAVoltageUpperFaultPercentSum += objWeldProcess.bSAVoltageUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSAVoltageLowerFaultPercentSum += objWeldProcess.bSAVoltageLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSAWireSpeedUpperFaultPercentSum += objWeldProcess.bSAWireSpeedUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSAWireSpeedLowerFaultPercentSum += objWeldProcess.bSAWireSpeedLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSAGasFlowUpperFaultPercentSum += objWeldProcess.bSAGasFlowUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSAGasFlowLowerFaultPercentSum += objWeldProcess.bSAGasFlowLowerFaultPercent * objWeldProcess.uiArcDuration;
            fSAAuxSensorUpperFaultPercentSum += objWeldProcess.bSAAuxSensorUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSAAuxSensorLowerFaultPercentSum += objWeldProcess.bSAAuxSensorLowerFaultPercent * objWeldProcess.uiArcDuration;
            fBckgndCurrentUpperFaultPercentSum += objWeldProcess.bBckgndCurrentUpperFaultPercent * objWeldProcess.uiArcDuration;
            fBckgndCurrentLowerFaultPercentSum += objWeldProcess.bBckgndCurrentLowerFaultPercent * objWeldProcess.uiArcDuration;
            fBckgndVoltageUpperFaultPercentSum += objWeldProcess.bBckgndVoltageUpperFaultPercent * objWeldProcess.uiArcDuration;
            fBckgndVoltageLowerFaultPercentSum += objWeldProcess.bBckgndVoltageLowerFaultPercent * objWeldProcess.uiArcDuration;
            fPPSUpperFaultPercentSum += objWeldProcess.bPPSUpperFaultPercent * objWeldProcess.uiArcDuration;
            fPPSLowerFaultPercentSum += objWeldProcess.bPPSLowerFaultPercent * objWeldProcess.uiArcDuration;
            fPWUpperFaultPercentSum += objWeldProcess.bPWUpperFaultPercent * objWeldProcess.uiArcDuration;
            fPWLowerFaultPercentSum += objWeldProcess.bPWLowerFaultPercent * objWeldProcess.uiArcDuration;
            fPIUpperFaultPercentSum += objWeldProcess.bPIUpperFaultPercent * objWeldProcess.uiArcDuration;
            fPILowerFaultPercentSum += objWeldProcess.bPILowerFaultPercent * objWeldProcess.uiArcDuration;
            fSCFUpperFaultPercentSum += objWeldProcess.bSCFUpperFaultPercent * objWeldProcess.uiArcDuration;
            fSCFLowerFaultPercentSum += objWeldProcess.bSCFLowerFaultPercent * objWeldProcess.uiArcDuration;
            // The joint keeps the largest local maximum and smallest local minimum across welds.
            // These fields are final as soon as a weld is added; FinalizeJoint does not touch
            // them.
            if (objWeldProcess.sSACurrent.fGlobalCurrentLocalMaximumAverage > sSACurrent.fGlobalCurrentLocalMaximumAverage)
            {
                sSACurrent.fGlobalCurrentLocalMaximumAverage = objWeldProcess.sSACurrent.fGlobalCurrentLocalMaximumAverage;
            }

            // The minimum is compared with '<' against the constructor's high start value, so the
            // first weld below it sets the joint minimum.
            if (objWeldProcess.sSACurrent.fGlobalCurrentLocalMinimumAverage < sSACurrent.fGlobalCurrentLocalMinimumAverage)
            {
                sSACurrent.fGlobalCurrentLocalMinimumAverage = objWeldProcess.sSACurrent.fGlobalCurrentLocalMinimumAverage;
            }

            // Both the upper and the lower margin fields keep the largest value seen; neither uses
            // a minimum.
            if (objWeldProcess.sSACurrent.bCurrentUpperMarginMax > sSACurrent.bCurrentUpperMarginMax)
            {
                sSACurrent.bCurrentUpperMarginMax = objWeldProcess.sSACurrent.bCurrentUpperMarginMax;
            }

            if (objWeldProcess.sSACurrent.bCurrentLowerMarginMax > sSACurrent.bCurrentLowerMarginMax)
            {
                sSACurrent.bCurrentLowerMarginMax = objWeldProcess.sSACurrent.bCurrentLowerMarginMax;
            }

            if (objWeldProcess.sSAVoltage.fGlobalVoltageLocalMaximumAverage > sSAVoltage.fGlobalVoltageLocalMaximumAverage)
            {
                sSAVoltage.fGlobalVoltageLocalMaximumAverage = objWeldProcess.sSAVoltage.fGlobalVoltageLocalMaximumAverage;
            }

            if (objWeldProcess.sSAVoltage.fGlobalVoltageLocalMinimumAverage < sSAVoltage.fGlobalVoltageLocalMinimumAverage)
            {
                sSAVoltage.fGlobalVoltageLocalMinimumAverage = objWeldProcess.sSAVoltage.fGlobalVoltageLocalMinimumAverage;
            }

            if (objWeldProcess.sSAVoltage.bVoltageUpperMarginMax > sSAVoltage.bVoltageUpperMarginMax)
            {
                sSAVoltage.bVoltageUpperMarginMax = objWeldProcess.sSAVoltage.bVoltageUpperMarginMax;
            }

            if (objWeldProcess.sSAVoltage.bVoltageLowerMarginMax > sSAVoltage.bVoltageLowerMarginMax)
            {
                sSAVoltage.bVoltageLowerMarginMax = objWeldProcess.sSAVoltage.bVoltageLowerMarginMax;
            }

            if (objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage > sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage)
            {
                sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage;
            }

            if (objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage < sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage)
            {
                sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage;
            }

            if (objWeldProcess.sSAWireSpeed.bWireSpeedUpperMarginMax > sSAWireSpeed.bWireSpeedUpperMarginMax)
            {
                sSAWireSpeed.bWireSpeedUpperMarginMax = objWeldProcess.sSAWireSpeed.bWireSpeedUpperMarginMax;
            }

            if (objWeldProcess.sSAWireSpeed.bWireSpeedLowerMarginMax > sSAWireSpeed.bWireSpeedLowerMarginMax)
            {
                sSAWireSpeed.bWireSpeedLowerMarginMax = objWeldProcess.sSAWireSpeed.bWireSpeedLowerMarginMax;
            }

            if (objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMaximumAverage > sSAGasFlow.fGlobalGasFlowLocalMaximumAverage)
            {
                sSAGasFlow.fGlobalGasFlowLocalMaximumAverage = objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMaximumAverage;
            }

            if (objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMinimumAverage < sSAGasFlow.fGlobalGasFlowLocalMinimumAverage)
            {
                sSAGasFlow.fGlobalGasFlowLocalMinimumAverage = objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMinimumAverage;
            }

            if (objWeldProcess.sSAGasFlow.bGasFlowUpperMarginMax > sSAGasFlow.bGasFlowUpperMarginMax)
            {
                sSAGasFlow.bGasFlowUpperMarginMax = objWeldProcess.sSAGasFlow.bGasFlowUpperMarginMax;
            }

            if (objWeldProcess.sSAGasFlow.bGasFlowLowerMarginMax > sSAGasFlow.bGasFlowLowerMarginMax)
            {
                sSAGasFlow.bGasFlowLowerMarginMax = objWeldProcess.sSAGasFlow.bGasFlowLowerMarginMax;
            }

            if (objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage > sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage)
            {
                sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage;
            }

            if (objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage < sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage)
            {
                sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage;
            }

            if (objWeldProcess.sSAAuxSensor.bAuxSensorUpperMarginMax > sSAAuxSensor.bAuxSensorUpperMarginMax)
            {
                sSAAuxSensor.bAuxSensorUpperMarginMax = objWeldProcess.sSAAuxSensor.bAuxSensorUpperMarginMax;
            }

            if (objWeldProcess.sSAAuxSensor.bAuxSensorLowerMarginMax > sSAAuxSensor.bAuxSensorLowerMarginMax)
            {
                sSAAuxSensor.bAuxSensorLowerMarginMax = objWeldProcess.sSAAuxSensor.bAuxSensorLowerMarginMax;
            }

            // Because of the OR, a bit set by any weld stays set for the joint until FinalizeJoint
            // clears the fault words. Warning words are never cleared in this class.
            usProcessFault |= objWeldProcess.usProcessFault;
            usSAProcessFault |= objWeldProcess.usSAProcessFault;
            bSPProcessFault |= objWeldProcess.bSPProcessFault;
            bSPProcessFault2 |= objWeldProcess.bSPProcessFault2;
            usProcessWarning |= objWeldProcess.usProcessWarning;
            usSAProcessWarning |= objWeldProcess.usSAProcessWarning;
            bSPProcessWarning |= objWeldProcess.bSPProcessWarning;
            bSPProcessWarning2 |= objWeldProcess.bSPProcessWarning2;
        }

        /// <summary>
        /// Turns accumulated sums into joint averages and re-derives the fault words. The weld at
        /// usWeldIndex in GlobalVariables.objCurrentPart.lWeldList supplies the option bits, limits
        /// and schedule. objWeldProcess supplies the deviation bits that are copied when a schedule
        /// fault percentage is 0.
        /// </summary>
        public void FinalizeJoint(WeldProcess objWeldProcess, byte bSource, ushort usWeldIndex)
        {
            // A second call with no new weld returns here, leaving the averages and fault words
            // exactly as the first call set them.
            if (bJointReportSent)
                return;

            // The Sum fields are left intact after use. A later CombineWelds followed by
            // FinalizeJoint therefore averages over every weld added since construction, not only
            // the new ones.
            bJointReportSent = true;

            // With a zero total power weight the divisor falls back to 1, which avoids NaN or
            // infinity. The result is then the raw weighted sum.
            float fPowerDivisor = fPowerInputSums == 0f ? 1f : fPowerInputSums;
            sSAGeneral.fGlobalPowerInput = sSAGeneralSum.fGlobalPowerInput / fPowerDivisor;

            // Same guard for arc time: with no arc time combined, each mean equals its raw sum (0
            // if nothing was added) instead of NaN.
            float fArcTimeDivisor = iArcTime == 0U ? 1f : iArcTime;
            sSACurrent.fGlobalBckgndCurrentAvg = sSACurrentSum.fGlobalBckgndCurrentAvg / fArcTimeDivisor;
            sSACurrent.fGlobalCurrentAverage = sSACurrentSum.fGlobalCurrentAverage / fArcTimeDivisor;
            sSACurrent.fGlobalCurrentRMS = sSACurrentSum.fGlobalCurrentRMS / fArcTimeDivisor;
            sSACurrent.fGlobalPeakCurrentAverage = sSACurrentSum.fGlobalPeakCurrentAverage / fArcTimeDivisor;
            sSACurrent.fGlobalPPS = sSACurrentSum.fGlobalPPS / fArcTimeDivisor;
            sSACurrent.fGlobalPW = sSACurrentSum.fGlobalPW / fArcTimeDivisor;
            sSAVoltage.fGlobalBckgndVoltageAvg = sSAVoltageSum.fGlobalBckgndVoltageAvg / fArcTimeDivisor;
            sSAVoltage.fGlobalPeakVoltageAverage = sSAVoltageSum.fGlobalPeakVoltageAverage / fArcTimeDivisor;
            sSAVoltage.fGlobalShortCircuitFrequency = sSAVoltageSum.fGlobalShortCircuitFrequency / fArcTimeDivisor;
            sSAVoltage.fGlobalVoltageAverage = sSAVoltageSum.fGlobalVoltageAverage / fArcTimeDivisor;
            sSAVoltage.fGlobalVoltageRMS = sSAVoltageSum.fGlobalVoltageRMS / fArcTimeDivisor;
            sSAWireSpeed.fGlobalWireSpeedAverage = sSAWireSpeedSum.fGlobalWireSpeedAverage / fArcTimeDivisor;
            sSAWireSpeed.fGlobalWireSpeedStandardDeviation = sSAWireSpeedSum.fGlobalWireSpeedStandardDeviation / fArcTimeDivisor;
            sSAGasFlow.fGlobalGasFlowAverage = sSAGasFlowSum.fGlobalGasFlowAverage / fArcTimeDivisor;
            sSAGasFlow.fGlobalGasFlowStandardDeviation = sSAGasFlowSum.fGlobalGasFlowStandardDeviation / fArcTimeDivisor;
            sSAAuxSensor.fGlobalAuxSensorAverage = sSAAuxSensorSum.fGlobalAuxSensorAverage / fArcTimeDivisor;
            sSAAuxSensor.fGlobalAuxSensorStandardDeviation = sSAAuxSensorSum.fGlobalAuxSensorStandardDeviation / fArcTimeDivisor;
            // These means feed the threshold comparisons in RecalculateSPFaults and
            // RecalculateSAFaults, so they must be computed before the branch below.
            fSPCurrentUpperFaultPercent = fSPCurrentUpperFaultPercentSum / fArcTimeDivisor;
            fSPCurrentLowerFaultPercent = fSPCurrentLowerFaultPercentSum / fArcTimeDivisor;
            fSPVoltageUpperFaultPercent = fSPVoltageUpperFaultPercentSum / fArcTimeDivisor;
            fSPVoltageLowerFaultPercent = fSPVoltageLowerFaultPercentSum / fArcTimeDivisor;
            fSPWireSpeedUpperFaultPercent = fSPWireSpeedUpperFaultPercentSum / fArcTimeDivisor;
            fSPWireSpeedLowerFaultPercent = fSPWireSpeedLowerFaultPercentSum / fArcTimeDivisor;
            fSPGasFlowUpperFaultPercent = fSPGasFlowUpperFaultPercentSum / fArcTimeDivisor;
            fSPGasFlowLowerFaultPercent = fSPGasFlowLowerFaultPercentSum / fArcTimeDivisor;
            fSACurrentUpperFaultPercent = fSACurrentUpperFaultPercentSum / fArcTimeDivisor;
            fSACurrentLowerFaultPercent = fSACurrentLowerFaultPercentSum / fArcTimeDivisor;
            fSAVoltageUpperFaultPercent = fSAVoltageUpperFaultPercentSum / fArcTimeDivisor;
            fSAVoltageLowerFaultPercent = fSAVoltageLowerFaultPercentSum / fArcTimeDivisor;
            fSAWireSpeedUpperFaultPercent = fSAWireSpeedUpperFaultPercentSum / fArcTimeDivisor;
            fSAWireSpeedLowerFaultPercent = fSAWireSpeedLowerFaultPercentSum / fArcTimeDivisor;
            fSAGasFlowUpperFaultPercent = fSAGasFlowUpperFaultPercentSum / fArcTimeDivisor;
            fSAGasFlowLowerFaultPercent = fSAGasFlowLowerFaultPercentSum / fArcTimeDivisor;
            fSAAuxSensorUpperFaultPercent = fSAAuxSensorUpperFaultPercentSum / fArcTimeDivisor;
            fSAAuxSensorLowerFaultPercent = fSAAuxSensorLowerFaultPercentSum / fArcTimeDivisor;
            fBckgndCurrentUpperFaultPercent = fBckgndCurrentUpperFaultPercentSum / fArcTimeDivisor;
            fBckgndCurrentLowerFaultPercent = fBckgndCurrentLowerFaultPercentSum / fArcTimeDivisor;
            fBckgndVoltageUpperFaultPercent = fBckgndVoltageUpperFaultPercentSum / fArcTimeDivisor;
            fBckgndVoltageLowerFaultPercent = fBckgndVoltageLowerFaultPercentSum / fArcTimeDivisor;
            fPPSUpperFaultPercent = fPPSUpperFaultPercentSum / fArcTimeDivisor;
            fPPSLowerFaultPercent = fPPSLowerFaultPercentSum / fArcTimeDivisor;
            fPWUpperFaultPercent = fPWUpperFaultPercentSum / fArcTimeDivisor;
            fPWLowerFaultPercent = fPWLowerFaultPercentSum / fArcTimeDivisor;
            fPIUpperFaultPercent = fPIUpperFaultPercentSum / fArcTimeDivisor;
            fPILowerFaultPercent = fPILowerFaultPercentSum / fArcTimeDivisor;
            fSCFUpperFaultPercent = fSCFUpperFaultPercentSum / fArcTimeDivisor;
            fSCFLowerFaultPercent = fSCFLowerFaultPercentSum / fArcTimeDivisor;

            // With option bit 1 set, the four fault words end at 0 and are not rebuilt.
            // ReCheckDurationAndDepositionFault would skip such a weld as well.
            if ((GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bGeneralWeldOptions & 1) == 0)
            {
                // With option bit 2 clear, a joint of at most one weld keeps the ORed fault words
                // from CombineWelds unchanged. With two or more welds, the words are rebuilt from
                // the joint values.
                if ((GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bGeneralWeldOptions & 2) == 0)
                {
                    if (uiWeldCount <= 1)
                        return;
                    // The fault words are zeroed first because every helper only ORs bits in.
                    // Without this, faults from single welds would survive even when the joint
                    // mean is within limits.
                    bSPProcessFault = 0;
                    bSPProcessFault2 = 0;
                    usProcessFault = 0;
                    usSAProcessFault = 0;
                    // The three helpers touch separate bits. The SA rebuild never sets
                    // usProcessFault bits 1024 and 2048, which the duration check adds afterwards,
                    // so none of them overwrites another's result.
                    RecalculateSPFaults(objWeldProcess, usWeldIndex);
                    RecalculateSAFaults(objWeldProcess, usWeldIndex);
                    ReCheckDurationAndDepositionFault(objWeldProcess, usWeldIndex);
                }
                else
                {
                    // With option bit 2 set, the rebuild runs however many welds were combined,
                    // including a single one.
                    bSPProcessFault = 0;
                    bSPProcessFault2 = 0;
                    usProcessFault = 0;
                    usSAProcessFault = 0;
                    RecalculateSPFaults(objWeldProcess, usWeldIndex);
                    RecalculateSAFaults(objWeldProcess, usWeldIndex);
                    ReCheckDurationAndDepositionFault(objWeldProcess, usWeldIndex);
                }
            }
            else
            {
                // Only the fault words are cleared here; the warning words keep the OR of all
                // welds.
                bSPProcessFault = 0;
                bSPProcessFault2 = 0;
                usProcessFault = 0;
                usSAProcessFault = 0;
            }
        }

        /// <summary>
        /// Adds duration bits 1024 (over) and 2048 (under) to usProcessFault, and deposition bits 1
        /// (over) and 2 (under) to bSPProcessFault2, from the joint totals iArcTime and
        /// fDepositionInGrams. Each check needs mode not 4, part tracking on, global analysis bit 1
        /// clear, option bit 1 clear and the matching bTestEnable bit (1 for duration, 2 for
        /// deposition). Arc time must also exceed a false-arc value, and the two checks read
        /// different ones: GlobalVariables.bWorkingFalseArcStartValue and the part table's
        /// bFalseArcStartValue. The method only sets bits.
        /// </summary>
        private void ReCheckDurationAndDepositionFault(WeldProcess objWeldProcess, ushort usWeldIndex)
        {
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4)
                return;

            if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable == 1 
                && iArcTime > GlobalVariables.bWorkingFalseArcStartValue 
                && (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bTestEnable & 1) != 0 
                && (GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) == 0 
                && (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bGeneralWeldOptions & 1) == 0)
            {
                // Converted once, so the comparisons below are float against float.
                float fArcTime = iArcTime;

                // A limit below 32768 is used as given. A limit of 32768 or more is decoded: its
                // integer value is masked to the low 15 bits and multiplied by 60. For example,
                // 32778 gives 10 * 60 = 600, so an arc time of 601 sets bit 1024.
                if (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationUpperLimit < 32768f)
                {
                    if (fArcTime > GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationUpperLimit)
                        usProcessFault |= 1024;
                }
                else
                {
                    // The cast truncates toward zero before masking, so 32778.9 also decodes as
                    // 10.
                    int iLimit = (int)GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationUpperLimit;

                    if (fArcTime > (iLimit & 32767) * 60)
                        usProcessFault |= 1024;
                }

                // The lower limit uses the same encoding. For example, 32773 gives 5 * 60 = 300,
                // and an arc time of 299 sets bit 2048; a value equal to the limit sets nothing.
                if (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationLowerLimit < 32768f)
                {
                    if (fArcTime < GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationLowerLimit)
                        usProcessFault |= 2048;
                }
                else
                {
                    int iLimit = (int)GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDurationLowerLimit;

                    if (fArcTime < (iLimit & 32767) * 60)
                        usProcessFault |= 2048;
                }
            }

            // The deposition gate repeats the duration conditions with bTestEnable bit 2 and the
            // part table's false-arc value. Any failing condition ends the method, so the duration
            // result above is kept either way.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4 
                || GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable != 1
                || iArcTime <= GlobalVariables.objActivePartGeneralTable.bFalseArcStartValue 
                || (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bTestEnable & 2) == 0 
                || (GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) != 0 
                || (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].bGeneralWeldOptions & 1) != 0)
                return;

            // Strict comparison: a deposition exactly at the upper limit sets no bit.
            if (fDepositionInGrams > GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDepositionUpperLimit)
                bSPProcessFault2 |= 1;

            // A deposition at or above the lower limit ends the method here; only a smaller value
            // reaches the line that sets bit 2.
            if (fDepositionInGrams >= GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].fDepositionLowerLimit)
                return;

            bSPProcessFault2 |= 2;
        }

        /// <summary>
        /// Rebuilds bSPProcessFault for the joint from schedule 0 of the weld. If its
        /// bFaultPercentageSP is 0, the WeldProcess's bSPTempProcessDeviation byte is copied in
        /// whole. Otherwise each joint SP fault percentage is compared with that value, setting one
        /// bit per exceeded limit. Nothing is set when global analysis bit 1 is disabled.
        /// </summary>
        private void RecalculateSPFaults(WeldProcess objWeldProcess, ushort usWeldIndex)
        {
            if (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSP == 0)
            {
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) != 0)
                    return;
                // The whole byte is ORed in, so in this mode the bits come from the WeldProcess
                // passed to FinalizeJoint, not from the joint averages.
                bSPProcessFault |= objWeldProcess.bSPTempProcessDeviation;
            }
            else
            {
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 1) != 0)
                    return;

                // Bit map: voltage upper 1, lower 2; current upper 4, lower 8; gas flow upper 16,
                // lower 32; wire speed upper 64, lower 128. Example: with a threshold of 20, a
                // joint current-upper value of 20.5 sets 4, while exactly 20 does not.
                float fFaultPercentage = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSP;

                if (fSPVoltageUpperFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 1;
                if (fSPVoltageLowerFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 2;
                if (fSPCurrentUpperFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 4;
                if (fSPCurrentLowerFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 8;
                if (fSPWireSpeedUpperFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 64;
                if (fSPWireSpeedLowerFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 128;
                if (fSPGasFlowUpperFaultPercent > fFaultPercentage)
                    bSPProcessFault |= 16;
                // The last check is written inverted: at or below the threshold the method
                // returns, otherwise bit 32 is set.
                if (fSPGasFlowLowerFaultPercent <= fFaultPercentage)
                    return;
                bSPProcessFault |= 32;
            }
        }

        /// <summary>
        /// Rebuilds usProcessFault and usSAProcessFault from schedule 0's bFaultPercentageSA. It
        /// works the same two ways as RecalculateSPFaults (copy the weld's deviation bits when the
        /// value is 0, otherwise compare joint percentages), gated by global analysis bit 2 instead
        /// of bit 1.
        /// </summary>
        private void RecalculateSAFaults(WeldProcess objWeldProcess, ushort usWeldIndex)
        {
            if (GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSA == 0)
            {
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 2) != 0)
                    return;

                // In copy mode the bits are taken one by one. For usProcessFault, bits 1024 and
                // 2048 are not copied and are left to ReCheckDurationAndDepositionFault.
                ushort tempProcessDeviation = objWeldProcess.usTempProcessDeviation;
                ushort processDeviation = objWeldProcess.usTempSAProcessDeviation;

                if ((tempProcessDeviation & 1) != 0)
                    usProcessFault |= 1;

                if ((tempProcessDeviation & 2) != 0)
                    usProcessFault |= 2;

                if ((tempProcessDeviation & 4) != 0)
                    usProcessFault |= 4;

                if ((tempProcessDeviation & 8) != 0)
                    usProcessFault |= 8;

                if ((tempProcessDeviation & 64) != 0)
                    usProcessFault |= 64;

                if ((tempProcessDeviation & 128) != 0)
                    usProcessFault |= 128;

                if ((tempProcessDeviation & 16) != 0)
                    usProcessFault |= 16;

                if ((tempProcessDeviation & 32) != 0)
                    usProcessFault |= 32;

                if ((tempProcessDeviation & 256) != 0)
                    usProcessFault |= 256;

                if ((tempProcessDeviation & 512) != 0)
                    usProcessFault |= 512;

                if ((tempProcessDeviation & 4096) != 0)
                    usProcessFault |= 4096;

                if ((tempProcessDeviation & 8192) != 0)
                    usProcessFault |= 8192;

                if ((tempProcessDeviation & 16384) != 0)
                    usProcessFault |= 16384;

                if ((tempProcessDeviation & 32768) != 0)
                    usProcessFault |= 32768;

                // usSAProcessFault is filled only from usTempSAProcessDeviation, copying bits 1,
                // 2, 4, 8 and 4096 through 32768.
                if ((processDeviation & 1) != 0)
                    usSAProcessFault |= 1;

                if ((processDeviation & 2) != 0)
                    usSAProcessFault |= 2;

                if ((processDeviation & 4) != 0)
                    usSAProcessFault |= 4;

                if ((processDeviation & 8) != 0)
                    usSAProcessFault |= 8;

                if ((processDeviation & 32768) != 0)
                    usSAProcessFault |= 32768;

                if ((processDeviation & 16384) != 0)
                    usSAProcessFault |= 16384;

                if ((processDeviation & 8192) != 0)
                    usSAProcessFault |= 8192;

                // The last test is inverted, as in the SP method: bit 4096 is set only if it is
                // present in the weld's SA deviation word.
                if ((processDeviation & 4096) == 0)
                    return;
                usSAProcessFault |= 4096;
            }
            else
            {
                if ((GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis & 2) != 0)
                    return;

                // usProcessFault bits (upper/lower): voltage 1/2, current 4/8, gas flow 16/32,
                // wire speed 64/128, aux sensor 256/512, PPS 4096/8192, PW 16384/32768, the same
                // positions the copy branch uses. usSAProcessFault: PI 1/2, SCF 4/8, background
                // current 8192/4096, background voltage 32768/16384.
                float fFaultPercentage = GlobalVariables.objCurrentPart.lWeldList[usWeldIndex].lScheduleList[0].bFaultPercentageSA;

                // Each test is strict, so a percentage equal to the threshold sets nothing. The
                // values are the arc-time-weighted means computed in FinalizeJoint.
                if (fSAVoltageUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 1;
                if (fSAVoltageLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 2;
                if (fSACurrentUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 4;
                if (fSACurrentLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 8;
                if (fSAWireSpeedUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 64;
                if (fSAWireSpeedLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 128;
                if (fSAGasFlowUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 16;
                if (fSAGasFlowLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 32;
                if (fSAAuxSensorUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 256;
                if (fSAAuxSensorLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 512;
                if (fPPSUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 4096;
                if (fPPSLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 8192;
                if (fPWUpperFaultPercent > fFaultPercentage)
                    usProcessFault |= 16384;
                if (fPWLowerFaultPercent > fFaultPercentage)
                    usProcessFault |= 32768;
                if (fPIUpperFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 1;
                if (fPILowerFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 2;
                if (fSCFUpperFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 4;
                if (fSCFLowerFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 8;
                if (fBckgndVoltageUpperFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 32768;
                if (fBckgndVoltageLowerFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 16384;
                if (fBckgndCurrentUpperFaultPercent > fFaultPercentage)
                    usSAProcessFault |= 8192;
                // The method ends inverted: at or below the threshold it returns, above it sets
                // 4096.
                if (fBckgndCurrentLowerFaultPercent <= fFaultPercentage)
                    return;
                usSAProcessFault |= 4096;
            }
        }
    }
}
