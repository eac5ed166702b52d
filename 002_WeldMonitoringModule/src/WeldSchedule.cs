/*
 * Holds one schedule's monitoring settings and converts them to and from a 196-byte binary record.
 * The settings are fault and warning percentages, enable bytes, start and end delays, and upper
 * and lower limits for current, voltage, wire speed, gas flow, an auxiliary sensor and several arc
 * measures. Serialize and Deserialize walk the same field order with a running offset. Both call
 * IsGMAW on bWeldMode to choose which of two limit groups follows the delays. That group is 20
 * bytes for GMAW modes and 32 bytes otherwise, so every later field sits at a mode-dependent
 * offset.
 */
using System;
using System.Text;

namespace WeldMonitoringModule
{
    public class WeldSchedule : ICloneable
    {
        /// <summary>
        /// Fixed size of the Serialize buffer. A GMAW record uses 172 bytes and any other mode uses
        /// 184, so the last 24 or 12 bytes stay zero.
        /// </summary>
        public const int iLength = 196;

        public byte bWeldFileNumber;
        public byte bSegment;
        public byte bWeldMode;
        
        /// <summary>
        /// Each percentage is a single byte, so it ranges from 0 to 255. InitToDefaults sets them
        /// all to 100.
        /// </summary>
        public byte bFaultPercentageSP;
        public byte bFaultPercentageSA;
        public byte bFaultPercentageNGA;

        public byte bWarningPercentageSP;
        public byte bWarningPercentageSA;
        public byte bWarningPercentageNGA;

        public byte bSPEnable;
        public byte bSASensorEnable;
        public byte bSAFeatureEnable;
        public byte bNGAEnable;

        /// <summary>
        /// Each delay is written as 2 unsigned bytes, range 0 to 65535.
        /// </summary>
        public ushort usWeldStartDelayTime;
        public ushort usWeldEndDelayTime;

        /// <summary>
        /// Only one member of each of these two groups is written per record: sCurrentGMAW and
        /// sVoltageGMAW when IsGMAW(bWeldMode) is true, otherwise sCurrentPGMAW and sVoltagePGMAW.
        /// </summary>
        public GlobalVariables.UnionGMAW_PGMAW1 uGMAW_PGMAW1;
        public GlobalVariables.UnionGMAW_PGMAW2 uGMAW_PGMAW2;

        /// <summary>
        /// Each float limit in the wire speed, gas flow and aux sensor groups is followed on the
        /// wire by its margin byte.
        /// </summary>
        public float fWireSpeedUpperLimit;
        public byte bWireSpeedUpperLimitMargin;

        public float fWireSpeedLowerLimit;
        public byte bWireSpeedLowerLimitMargin;

        public float fGasFlowUpperLimit;
        public byte bGasFlowUpperLimitMargin;

        public float fGasFlowLowerLimit;
        public byte bGasFlowLowerLimitMargin;

        public float fAuxSensorUpperLimit;
        public byte bAuxSensorUpperLimitMargin;

        public float fAuxSensorLowerLimit;
        public byte bAuxSensorLowerLimitMargin;

        /// <summary>
        /// PI and the limits after it are declared in a different order from the one they are
        /// written in. The record layout is defined only by the sequence of writes in Serialize and
        /// reads in Deserialize.
        /// </summary>
        public float fPIUpperLimit;
        public float fPILowerLimit;

        public float fSCFUpperLimit;
        public float fSCFLowerLimit;

        public float fArcStabilityUpperLimit;
        public float fArcStabilityLowerLimit;

        public float fArcDisturbanceUpperLimit;
        public float fArcDisturbanceLowerLimit;

        public float fArcVariationUpperLimit;
        public float fArcVariationLowerLimit;

        public float fArcInconsistencyUpperLimit;
        public float fArcInconsistencyLowerLimit;

        public float fSPCurrentUpperLimit;
        public float fSPCurrentLowerLimit;
        public float fSPVoltageUpperLimit;
        public float fSPVoltageLowerLimit;
        public float fSPWireSpeedUpperLimit;
        public float fSPWireSpeedLowerLimit;
        public float fSPGasFlowUpperLimit;
        public float fSPGasFlowLowerLimit;   

        public float fAverageBckgndCurrentUpperLimit;
        public float fAverageBckgndCurrentLowerLimit;
        public float fAverageBckgndVoltageUpperLimit;
        public float fAverageBckgndVoltageLowerLimit;

        /// <summary>
        /// Written as full 4-byte ints, unlike the single-byte fields around them.
        /// </summary>
        public int iArcDisturbanceContributors;
        public int iArcInconsistencyContributors;

        /// <summary>
        /// Last field in the record: at byte 171 in GMAW mode and at byte 183 otherwise.
        /// </summary>
        public byte bFalseArcTime;

        /// <summary>
        /// Gives every field a starting value. Of the two mode-dependent groups, only the GMAW
        /// members are assigned here; the pulsed members are not touched. This matches the default
        /// mode 11, which IsGMAW accepts, so a default schedule never writes the pulsed limits.
        /// </summary>
        public void InitToDefaults()
        {
            bWeldFileNumber = 0;
            bSegment = 0;
            // Mode 11 is one of the GMAW codes in IsGMAW, so a default schedule serializes the
            // 20-byte current and voltage block.
            bWeldMode = 11;
            
            bFaultPercentageSP = 100;
            bFaultPercentageSA = 100;
            bFaultPercentageNGA = 100;
            
            bWarningPercentageSP = 100;
            bWarningPercentageSA = 100;
            bWarningPercentageNGA = 100;

            bSPEnable = 15;
            bSASensorEnable = 0;
            bSAFeatureEnable = 0;
            bNGAEnable = 0;

            usWeldStartDelayTime = 1;
            usWeldEndDelayTime = 1;

            uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = 1000.0f;
            uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = 0f;
            uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = 100;
            uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = 0;

            uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = 100.0f;
            uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = 0.0f;
            uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = 100;
            uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = 100;

            fWireSpeedUpperLimit = 1000.0f;
            bWireSpeedUpperLimitMargin = 100;

            fWireSpeedLowerLimit = 0f;
            bWireSpeedLowerLimitMargin = 100;

            fGasFlowUpperLimit = 100.0f;
            bGasFlowUpperLimitMargin = 100;

            fGasFlowLowerLimit = 0f;
            bGasFlowLowerLimitMargin = 100;

            fAuxSensorUpperLimit = 1000.0f;
            bAuxSensorUpperLimitMargin = 100;

            fAuxSensorLowerLimit = 0f;
            bAuxSensorLowerLimitMargin = 100;

            fPIUpperLimit = 25000f;
            fPILowerLimit = 0f;

            fSCFUpperLimit = 512f;
            fSCFLowerLimit = 0f;

            fArcStabilityUpperLimit = 100f;
            fArcStabilityLowerLimit = 0f;

            fArcDisturbanceUpperLimit = 100f;
            fArcDisturbanceLowerLimit = 0f;

            fArcVariationUpperLimit = 100f;
            fArcVariationLowerLimit = 0f;

            fArcInconsistencyUpperLimit = 100f;
            fArcInconsistencyLowerLimit = 0f;

            fSPCurrentUpperLimit = 1000.0f;
            fSPCurrentLowerLimit = 0.0f;
            fSPVoltageUpperLimit = 100.0f;
            fSPVoltageLowerLimit = 0.0f;
            fSPWireSpeedUpperLimit = 1000.0f;
            fSPWireSpeedLowerLimit = 0.0f;
            fSPGasFlowUpperLimit = 100.0f;
            fSPGasFlowLowerLimit = 0f;          

            fAverageBckgndCurrentUpperLimit = 1000.0f;
            fAverageBckgndCurrentLowerLimit = 0f;

            fAverageBckgndVoltageUpperLimit = 100.0f;
            fAverageBckgndVoltageLowerLimit = 0f;

            iArcDisturbanceContributors = 0;
            iArcInconsistencyContributors = 0;

            bFalseArcTime = 0;
        }

        /// <summary>
        /// MemberwiseClone copies each primitive field by value, so the copy's limits and
        /// percentages can be edited without changing the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Builds the record by advancing iTemp after each write. The order of these writes is the
        /// format Deserialize expects, so inserting, removing or reordering a field must be
        /// mirrored there. The total must also stay within iLength, or BlockCopy throws.
        /// </summary>
        public byte[] Serialize()
        {
            byte[] bSend = new byte[iLength];
            int iTemp = 0;

            // Each byte field is widened to a short, and only the first of its two bytes is
            // copied. BitConverter uses the host byte order, so that first byte is the value
            // itself only on a little-endian host. These 13 writes fill offsets 0 to 12.
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWeldFileNumber), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bSegment), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWeldMode), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bFaultPercentageSP), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bFaultPercentageSA), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bFaultPercentageNGA), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWarningPercentageSP), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWarningPercentageSA), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWarningPercentageNGA), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);            
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bSPEnable), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bSASensorEnable), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bSAFeatureEnable), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bNGAEnable), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);

            // The two delays take offsets 13 and 15, so the mode-dependent block begins at 17.
            Buffer.BlockCopy(System.BitConverter.GetBytes(usWeldStartDelayTime), 0, bSend, iTemp, sizeof(ushort)); iTemp += 2;
            Buffer.BlockCopy(System.BitConverter.GetBytes(usWeldEndDelayTime), 0, bSend, iTemp, sizeof(ushort)); iTemp += 2;

            // The mode byte chooses the layout. Deserialize reads bWeldMode at offset 2 before
            // this point and applies the same test, so both sides agree on which block follows.
            if (IsGMAW(bWeldMode))
            {
                // GMAW block: four float-plus-margin pairs of 5 bytes each, 20 bytes in all,
                // ending at offset 37. Each pair is written upper then lower, with the float
                // before its margin.
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes((short)uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes((short)uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
                
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes((short)uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes((short)uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            }
            else
            {
                // Pulsed block: eight floats with no margins, 32 bytes ending at offset 49. Every
                // later field therefore sits 12 bytes further on than in GMAW mode; for example,
                // fWireSpeedUpperLimit starts at 49 here and at 37 after the GMAW block.
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
                Buffer.BlockCopy(System.BitConverter.GetBytes(uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            }

            // Wire speed, gas flow and aux sensor each write upper float, upper margin, lower
            // float, lower margin. That is 10 bytes per group and 30 for all three.
            Buffer.BlockCopy(System.BitConverter.GetBytes(fWireSpeedUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWireSpeedUpperLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes(fWireSpeedLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bWireSpeedLowerLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte); 

            Buffer.BlockCopy(System.BitConverter.GetBytes(fGasFlowUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bGasFlowUpperLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes(fGasFlowLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bGasFlowLowerLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte); 

            Buffer.BlockCopy(System.BitConverter.GetBytes(fAuxSensorUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bAuxSensorUpperLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte);
            Buffer.BlockCopy(System.BitConverter.GetBytes(fAuxSensorLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bAuxSensorLowerLimitMargin), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte); 

            // The eight SP limits come here, ahead of the background and PI limits, and take 32
            // bytes.
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPCurrentUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPCurrentLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPVoltageUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPVoltageLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPWireSpeedUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPWireSpeedLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPGasFlowUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSPGasFlowLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            // Four background current and voltage limits, 16 bytes, each pair upper then lower.
            Buffer.BlockCopy(System.BitConverter.GetBytes(fAverageBckgndCurrentUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fAverageBckgndCurrentLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fAverageBckgndVoltageUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fAverageBckgndVoltageLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            // Twelve floats follow for PI, SCF and the four arc measures, each as an upper then
            // lower pair, 48 bytes in all.
            Buffer.BlockCopy(System.BitConverter.GetBytes(fPIUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fPILowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fSCFUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fSCFLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcStabilityUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcStabilityLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcDisturbanceUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcDisturbanceLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcVariationUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcVariationLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcInconsistencyUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fArcInconsistencyLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;

            // The contributor counts are copied as 4 bytes each, in the host byte order.
            Buffer.BlockCopy(System.BitConverter.GetBytes(iArcDisturbanceContributors), 0, bSend, iTemp, sizeof(int)); iTemp += sizeof(int);
            Buffer.BlockCopy(System.BitConverter.GetBytes(iArcInconsistencyContributors), 0, bSend, iTemp, sizeof(int)); iTemp += sizeof(int);
            // Final byte. A GMAW record ends at offset 172 and any other at 184, and the rest of
            // the 196-byte buffer stays zero.
            Buffer.BlockCopy(System.BitConverter.GetBytes((short)bFalseArcTime), 0, bSend, iTemp, sizeof(byte)); iTemp += sizeof(byte); 

            return bSend;
        }

        /// <summary>
        /// Reads a record laid out by Serialize into a new WeldSchedule and returns it, leaving the
        /// instance it is called on unchanged. data must hold at least 172 bytes for GMAW modes and
        /// 184 otherwise, or the indexer or BitConverter throws. Bytes beyond that are ignored.
        /// </summary>
        public WeldSchedule Deserialize(byte[] data)
        {
            WeldSchedule weldSchedule = new WeldSchedule();
            Int32 iPosition = 0;

            // Single-byte fields are read directly. This matches Serialize's first-byte-of-a-short
            // writes only when both run on little-endian hosts.
            weldSchedule.bWeldFileNumber = data[iPosition]; iPosition++;
            weldSchedule.bSegment = data[iPosition]; iPosition++;
            weldSchedule.bWeldMode = data[iPosition]; iPosition++;

            weldSchedule.bFaultPercentageSP = data[iPosition]; iPosition++;
            weldSchedule.bFaultPercentageSA = data[iPosition]; iPosition++;
            weldSchedule.bFaultPercentageNGA = data[iPosition]; iPosition++;

            weldSchedule.bWarningPercentageSP = data[iPosition]; iPosition++;
            weldSchedule.bWarningPercentageSA = data[iPosition]; iPosition++;
            weldSchedule.bWarningPercentageNGA = data[iPosition]; iPosition++;

            weldSchedule.bSPEnable = data[iPosition]; iPosition++;
            weldSchedule.bSASensorEnable = data[iPosition]; iPosition++;
            weldSchedule.bSAFeatureEnable = data[iPosition]; iPosition++;
            weldSchedule.bNGAEnable = data[iPosition]; iPosition++;

            // Multi-byte values use BitConverter in the host byte order. A record must be read on
            // a host with the same byte order it was written on.
            weldSchedule.usWeldStartDelayTime = BitConverter.ToUInt16(data, iPosition); iPosition += 2;
            weldSchedule.usWeldEndDelayTime = BitConverter.ToUInt16(data, iPosition); iPosition += 2;

            // bWeldMode was already read at offset 2, so the branch is chosen before any
            // mode-dependent bytes. IsGMAW reads no fields, so calling it on the new object gives
            // the same answer Serialize got on its source.
            if (weldSchedule.IsGMAW(weldSchedule.bWeldMode))
            {
                // Float then margin, upper then lower, matching the GMAW writes in Serialize byte
                // for byte.
                weldSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = data[iPosition]; iPosition++;

                weldSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = data[iPosition]; iPosition++;

                weldSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = data[iPosition]; iPosition++;

                weldSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = data[iPosition]; iPosition++;
            }
            else
            {
                // Pulsed block: eight consecutive floats with no margin bytes, ending at offset
                // 49.
                weldSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

                weldSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
                weldSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            }

            // From here the offsets depend on the branch taken: this read is at offset 37 after a
            // GMAW block and at 49 after a pulsed one.
            weldSchedule.fWireSpeedUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bWireSpeedUpperLimitMargin = data[iPosition]; iPosition++;

            weldSchedule.fWireSpeedLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bWireSpeedLowerLimitMargin = data[iPosition]; iPosition++;

            weldSchedule.fGasFlowUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bGasFlowUpperLimitMargin = data[iPosition]; iPosition++;

            weldSchedule.fGasFlowLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bGasFlowLowerLimitMargin = data[iPosition]; iPosition++;

            weldSchedule.fAuxSensorUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bAuxSensorUpperLimitMargin = data[iPosition]; iPosition++;

            weldSchedule.fAuxSensorLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.bAuxSensorLowerLimitMargin = data[iPosition]; iPosition++;

            // The SP limits follow the aux sensor group, in the same position where Serialize
            // writes them.
            weldSchedule.fSPCurrentUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPCurrentLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPVoltageUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPVoltageLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPWireSpeedUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPWireSpeedLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPGasFlowUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSPGasFlowLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fAverageBckgndCurrentUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fAverageBckgndCurrentLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fAverageBckgndVoltageUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fAverageBckgndVoltageLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fPIUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fPILowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fSCFUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fSCFLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fArcStabilityUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fArcStabilityLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fArcDisturbanceUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fArcDisturbanceLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fArcVariationUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fArcVariationLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            weldSchedule.fArcInconsistencyUpperLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weldSchedule.fArcInconsistencyLowerLimit = BitConverter.ToSingle(data, iPosition); iPosition += 4;

            // The contributor counts are read as 4-byte signed ints.
            weldSchedule.iArcDisturbanceContributors = BitConverter.ToInt32(data, iPosition); iPosition += 4;
            weldSchedule.iArcInconsistencyContributors = BitConverter.ToInt32(data, iPosition); iPosition += 4;

            // Last value read. iPosition ends at 172 or 184 and is never compared with
            // data.Length.
            weldSchedule.bFalseArcTime = data[iPosition]; iPosition++;

            return weldSchedule;
        }

        /// <summary>
        /// Returns true only for the twelve mode codes listed below and false for any other value.
        /// It reads no instance fields, so every instance gives the same answer. Example: mode 11
        /// returns true and selects the 20-byte current and voltage block with margins. Mode 20
        /// falls to the default case, returns false and selects the 32-byte pulsed block.
        /// </summary>
        public bool IsGMAW(int iTemp)
        {
            Boolean bReturn = false;

            switch (iTemp)
            {
                case 0:
                case 10:
                case 11:
                case 12:
                case 13:
                case 30:
                case 50:
                case 51:
                case 60:
                case 70:
                case 100:
                case 130:
                    bReturn = true;
                    break;
                default:
                    break;
            }

            return bReturn;
        }

    }
}
