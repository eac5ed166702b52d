/*
 * Holds one weld class: an ID byte, a settings byte, a text label and a WeldSchedule of monitoring
 * limits. InitToDefaults zeroes the ID and settings, adds the shared empty weld-class text from
 * GlobalVariables to the label, and writes a fixed set of default values into the schedule. The
 * label builder and the schedule are created with the instance, so InitToDefaults fills these
 * existing objects rather than replacing them.
 */
using System.Text;

namespace WeldMonitoringModule
{
    public class WeldClass
    {
        public byte bWeldClassID;
        public byte bWeldClassSettings;
        /// <summary>
        /// Initial capacity is 50 characters; the builder grows if longer text is added.
        /// </summary>
        public StringBuilder sWeldClassLabel = new StringBuilder(50);
        /// <summary>
        /// Created along with the class so InitToDefaults can assign its members directly.
        /// </summary>
        public WeldSchedule objWeldClassSchedule = new WeldSchedule();

        /// <summary>
        /// Works in place on the existing schedule object; only the schedule members assigned below
        /// get default values.
        /// </summary>
        public void InitToDefaults()
        {

            bWeldClassID = 0;
            bWeldClassSettings = 0;
            // initializing strings
            sWeldClassLabel.Append((GlobalVariables.emptystring_weldclass));



            // initialize weld class schedule structure
            objWeldClassSchedule.bWeldMode = 11;
            // Fault and warning percentages for SP, SA and NGA all start at 100.
            objWeldClassSchedule.bFaultPercentageSP = 100;
            objWeldClassSchedule.bFaultPercentageSA = 100;
            objWeldClassSchedule.bFaultPercentageNGA = 100;
            objWeldClassSchedule.bWarningPercentageSP = 100;
            objWeldClassSchedule.bWarningPercentageSA = 100;
            objWeldClassSchedule.bWarningPercentageNGA = 100;
            // SP enable starts at 15, while the SA sensor, SA feature and NGA enables start at 0.
            objWeldClassSchedule.bSPEnable = 15;
            objWeldClassSchedule.bSASensorEnable = 0;
            objWeldClassSchedule.bSAFeatureEnable = 0;
            objWeldClassSchedule.bNGAEnable = 0;
            objWeldClassSchedule.usWeldStartDelayTime = 1;
            objWeldClassSchedule.usWeldEndDelayTime = 1;
            // Current limits span 0 to 1000, with an upper margin of 100 and a lower margin of 0.
            objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = 1000;
            objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = 0;
            objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = 100;
            objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = 0;
            objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = 100;
            objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = 0;
            objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = 100;
            // Unlike the current pair, both voltage margins are 100; the voltage range is 0 to
            // 100.
            objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = 100;
            // Wire speed (0 to 1000), gas flow (0 to 100) and aux sensor (0 to 1000) ranges each
            // get 100 for both margins.
            objWeldClassSchedule.fWireSpeedUpperLimit = 1000;
            objWeldClassSchedule.bWireSpeedUpperLimitMargin = 100;
            objWeldClassSchedule.fWireSpeedLowerLimit = 0;
            objWeldClassSchedule.bWireSpeedLowerLimitMargin = 100;
            objWeldClassSchedule.fGasFlowUpperLimit = 100;
            objWeldClassSchedule.bGasFlowUpperLimitMargin = 100;
            objWeldClassSchedule.fGasFlowLowerLimit = 0;
            objWeldClassSchedule.bGasFlowLowerLimitMargin = 100;
            objWeldClassSchedule.fAuxSensorUpperLimit = 1000;
            objWeldClassSchedule.bAuxSensorUpperLimitMargin = 100;
            objWeldClassSchedule.fAuxSensorLowerLimit = 0;
            objWeldClassSchedule.bAuxSensorLowerLimitMargin = 100;
            // PI (0 to 25000) and SCF (0 to 512) have only lower and upper limits set, with no
            // margins.
            objWeldClassSchedule.fPIUpperLimit = 25000;
            objWeldClassSchedule.fPILowerLimit = 0;
            objWeldClassSchedule.fSCFUpperLimit = 512;
            objWeldClassSchedule.fSCFLowerLimit = 0;
            // All four arc measures (stability, disturbance, variation and inconsistency) use the
            // same 0 to 100 range.
            objWeldClassSchedule.fArcStabilityUpperLimit = 100;
            objWeldClassSchedule.fArcStabilityLowerLimit = 0;
            objWeldClassSchedule.fArcDisturbanceUpperLimit = 100;
            objWeldClassSchedule.fArcDisturbanceLowerLimit = 0;
            objWeldClassSchedule.fArcVariationUpperLimit = 100;
            objWeldClassSchedule.fArcVariationLowerLimit = 0;
            objWeldClassSchedule.fArcInconsistencyUpperLimit = 100;
            objWeldClassSchedule.fArcInconsistencyLowerLimit = 0;
            // The SP limits use the same upper bounds as the plain current, voltage, wire speed
            // and gas flow limits: 1000, 100, 1000 and 100.
            objWeldClassSchedule.fSPCurrentUpperLimit = 1000;
            objWeldClassSchedule.fSPCurrentLowerLimit = 0;
            objWeldClassSchedule.fSPVoltageUpperLimit = 100;
            objWeldClassSchedule.fSPVoltageLowerLimit = 0;
            objWeldClassSchedule.fSPWireSpeedUpperLimit = 1000;
            objWeldClassSchedule.fSPWireSpeedLowerLimit = 0;
            objWeldClassSchedule.fSPGasFlowUpperLimit = 100;
            objWeldClassSchedule.fSPGasFlowLowerLimit = 0;
            objWeldClassSchedule.fAverageBckgndCurrentUpperLimit = 1000;
            objWeldClassSchedule.fAverageBckgndCurrentLowerLimit = 0;
            objWeldClassSchedule.fAverageBckgndVoltageUpperLimit = 100;
            objWeldClassSchedule.fAverageBckgndVoltageLowerLimit = 0;
            // Both contributor counts and the false arc time start at zero.
            objWeldClassSchedule.iArcDisturbanceContributors = 0;
            objWeldClassSchedule.iArcInconsistencyContributors = 0;
            objWeldClassSchedule.bFalseArcTime = 0;
        }

    }

}
