/*
 * Decodes an incoming general-configuration message into the active general table, encodes that
 * same table into an outgoing framed message, and applies user login and logout messages to the
 * shared login slots. Both handlers read the already-received message from bMessageArray, starting
 * at offset 7. A download that moves the operational mode into 1 clears part state and calls
 * BuildNonPT_PartandWelds to create part 0 with 98 welds before that part is loaded as current.
 * The login handler reads bits of bAdvanceSettings and bAdvanceSettings2, which the download sets.
 * It then updates the trigger-disable state and the login bit and sends the matching messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /// <summary>
        /// Buffer holding the received message that both handlers decode. Neither handler writes to
        /// it. Each reads fixed offsets past a 7-byte header, so a read beyond 512 bytes throws.
        /// </summary>
        byte[] bMessageArray = new byte[512];

        /// <summary>
        /// Copies the fields of a general-configuration message into
        /// GlobalVariables.objActiveGeneralTable in wire order and then saves the table once with
        /// UpdateGeneralTable. A transition into operational mode 1 also rebuilds the part list.
        /// </summary>
        public void HandleGeneralConfigDownload()
        {
            byte bReceivedByte;
            // Payload starts after the 7-byte header. Every field advances index, even fields that
            // are dropped, so each later field keeps its fixed offset.
            int index = 7;
            
            // Offsets 7 to 26 hold the 20-character node name, one byte per char, with no
            // terminator or encoding check.
            for (int wIndex = 0; wIndex < 20; wIndex++)
            {// WeldController Node name;
                GlobalVariables.objActiveGeneralTable.sNodeName[wIndex] = (char) bMessageArray[index++];
            }
            
            // Operational mode is at offset 27.
            bReceivedByte = bMessageArray[index++];// OperationalMode;
            // When the previous mode was already 1, the new value is stored with no cleanup.
            // Leaving mode 1, or staying in it, never rebuilds the part list.
            if(GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)
            {
                GlobalVariables.objActiveGeneralTable.bOperationalMode = bReceivedByte;
            }
            else
            {/*Was not in MT Part mode, Some Non partial state, Update the state*/
                GlobalVariables.objActiveGeneralTable.bOperationalMode = bReceivedByte;
                // Only a move from another mode into 1 rebuilds parts. For example, previous 0 and
                // received 1 takes this branch, while previous 1 and received 1 does not.
                if(GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)
                {/*Do Some Clean up & building up elements*/
                    // IDs are reset and the in-memory list and part table are emptied before the
                    // rebuild. Otherwise part 0 from BuildNonPT_PartandWelds would sit beside
                    // stale parts.
                    GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable = 0;
                    GlobalVariables.usCurrentPartID  = 0;
                    GlobalVariables.usSelectedPartID = 0;
                    GlobalVariables.usActiveWeldIndex = 0;
                    GlobalVariables.lActivePartList.Clear();
                    GlobalVariables.objDLPartTable.DeleteAllFromTblPart();
                    // Writes part 0, its 98 welds and their schedules to the tables and appends
                    // the part to lActivePartList.
                    BuildNonPT_PartandWelds();
                    // Must run after the build, because it copies the part whose ID is
                    // usCurrentPartID, which was just set to 0.
                    GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                }
            }
            
            // Offsets 28 to 33 hold the six non-part-tracking fault settings, which are stored
            // without range checks.
            bReceivedByte = bMessageArray[index++];// NonPTFaultHandling;
            GlobalVariables.objActiveGeneralTable.bNonPTFaultHandling = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// NonPTFaultReportToDuration
            GlobalVariables.objActiveGeneralTable.bNonPTFaultRptDuration = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// NonPTFaultRptSP
            GlobalVariables.objActiveGeneralTable.bNonPTFaultRptSP = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// NonPTFaultRptSA
            GlobalVariables.objActiveGeneralTable.bNonPTFaultRptSA = bReceivedByte;

            bReceivedByte = bMessageArray[index++];// NonPTFaulRptNGA
            GlobalVariables.objActiveGeneralTable.bNonPTFaulRptNGA = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// NonPTFaulRptAFC
            GlobalVariables.objActiveGeneralTable.bNonPTFaulRptAFC = bReceivedByte;
            
            // Gas type is at offset 34.
            bReceivedByte = bMessageArray[index++];// GasType
            // Only values 0 to 18 are accepted. A byte of 25 leaves the previous gas type in
            // place, but the byte is still consumed, so later offsets do not shift.
            if(bReceivedByte < 19)
                GlobalVariables.objActiveGeneralTable.bGasType = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldStartSelect
            GlobalVariables.objActiveGeneralTable.bWeldStartSelect = bReceivedByte;
            
            // Offsets 36 to 39 go into the four byte fields of uDummy in wire order and are read
            // back together as fDummy. The float's byte order on the wire therefore matches the
            // order of those fields.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[index++];// Convert bytes to Float
            GlobalVariables.uDummy.bDummy1 = bMessageArray[index++];// Convert bytes to Float
            GlobalVariables.uDummy.bDummy2 = bMessageArray[index++];// Convert bytes to Float
            GlobalVariables.uDummy.bDummy3 = bMessageArray[index++];// Convert bytes to Float
            GlobalVariables.objActiveGeneralTable.fWeldStartCurrentLevel = GlobalVariables.uDummy.fDummy;// WeldStartCurrentLevel
            
            // Offsets 40, 41 and 42 are read and discarded. They still advance index so that
            // WeldReportOptions lands at offset 43.
            bReceivedByte = bMessageArray[index++];// IgnoreWeldStartUnder_8

            bReceivedByte = bMessageArray[index++];// Dummy2

            bReceivedByte = bMessageArray[index++];// Dummy3

            bReceivedByte = bMessageArray[index++];// WeldReportOptions
            GlobalVariables.objActiveGeneralTable.bWeldReportOptions = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// NthRate
            GlobalVariables.objActiveGeneralTable.bNthRate = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// AdvanceSettings
            GlobalVariables.objActiveGeneralTable.bAdvanceSettings = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// CurrentSensorScale
            GlobalVariables.objActiveGeneralTable.bCurrentSensorScale = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// SampleRate
            GlobalVariables.objActiveGeneralTable.bSampleRate = bReceivedByte;
            
            // VoltageDetect at offset 48 is read and discarded. The upload always sends 1 for it.
            bReceivedByte = bMessageArray[index++];// VoltageDetect

            bReceivedByte = bMessageArray[index++];// WeldEndInNumberOfSamples
            // A single byte is stored in a ushort field, so a download can only set 0 to 255 here.
            // The same holds for the two acquire times that follow.
            GlobalVariables.objActiveGeneralTable.usWeldEndInNumberOfSamples = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// PreAcquireTime
            GlobalVariables.objActiveGeneralTable.usPreAcquireTime = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// PostAcquireTime
            GlobalVariables.objActiveGeneralTable.usPostAcquireTime = bReceivedByte;

            bReceivedByte = bMessageArray[index++];// SensorEnable
            GlobalVariables.objActiveGeneralTable.bSensorEnable = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// GlobalDisableAnalysis
            GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldNumberResetEnable
            GlobalVariables.objActiveGeneralTable.bWeldNumberResetEnable = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldNumberResetOptions
            GlobalVariables.objActiveGeneralTable.bWeldNumberResetOptions = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldFaultResetRequired
            GlobalVariables.objActiveGeneralTable.bWeldFaultResetRequired = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldFalutResetSource
            GlobalVariables.objActiveGeneralTable.bWeldFalutResetSource = bReceivedByte;
            
            // Offsets 58 and 59 hold the start-of-day hour and minute, and offsets 60 to 72 hold
            // the shift starts, ShiftEnable and the shift ends. They are stored as received, so an
            // hour of 25 is accepted.
            bReceivedByte = bMessageArray[index++];// StartOfDayHr
            GlobalVariables.objActiveGeneralTable.bStartOfDayHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// StartOfDayMin
            GlobalVariables.objActiveGeneralTable.bStartOfDayMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S1_StartHr
            GlobalVariables.objActiveGeneralTable.bS1_StartHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S1_StartMin
            GlobalVariables.objActiveGeneralTable.bS1_StartMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S2_StartHr
            GlobalVariables.objActiveGeneralTable.bS2_StartHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S2_StartMin
            GlobalVariables.objActiveGeneralTable.bS2_StartMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S3_StartHr
            GlobalVariables.objActiveGeneralTable.bS3_StartHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S3_StartMin
            GlobalVariables.objActiveGeneralTable.bS3_StartMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// ShiftEnable
            GlobalVariables.objActiveGeneralTable.bShiftEnable = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S1_EndHr
            GlobalVariables.objActiveGeneralTable.bS1_EndHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S1_EndMin
            GlobalVariables.objActiveGeneralTable.bS1_EndMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S2_EndHr
            GlobalVariables.objActiveGeneralTable.bS2_EndHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S2_EndMin
            GlobalVariables.objActiveGeneralTable.bS2_EndMin = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S3_EndHr
            GlobalVariables.objActiveGeneralTable.bS3_EndHr = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// S3_EndMin
            GlobalVariables.objActiveGeneralTable.bS3_EndMin = bReceivedByte;

            // The two torch-control settings are at offsets 73 and 74.
            bReceivedByte = bMessageArray[index++];// PartFaultTorchControl
            GlobalVariables.objActiveGeneralTable.bPartFaultTorchControl = bReceivedByte;
            
            bReceivedByte = bMessageArray[index++];// WeldFaultTorchControl
            GlobalVariables.objActiveGeneralTable.bWeldFaultTorchControl = bReceivedByte;

            // AdvanceSettings2 at offset 75 is read only when the version check passes. Otherwise
            // it is forced to 0, which HandleUserLoginEvent treats as bit 0 clear.
            if( GeneralStatic.ValidateWMMVersion(GlobalVariables.bCPVersionSupportingWMM4_06) )
            {
                bReceivedByte = bMessageArray[index++];// AdvanceSettings2
                GlobalVariables.objActiveGeneralTable.bAdvanceSettings2 = bReceivedByte;
            }
            else
            {
                GlobalVariables.objActiveGeneralTable.bAdvanceSettings2 = 0;
            }

            // Done with config download here, now do a batch update and the update takes care of updation
            GlobalVariables.objActiveGeneralTable.UpdateGeneralTable();
        }
        
        /// <summary>
        /// Appends one general-configuration frame to GlobalVariables.bEthernetSendBuffer: header,
        /// table fields in fixed order, checksum, then terminator. Each byte is placed by setting
        /// Value and then calling NextWrite, so the order of statements is the wire layout.
        /// </summary>
        public void BuildGeneralConfigUpload()
        {
            int i;
            // The write position is captured before the sync byte so that Checksum can be given
            // the start of this frame.
            int index = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            int packetLength;
            byte bTargetByte = 0xAA;

            // The 7-byte header is 0xAA, 0xF0, message type 0, two length bytes, the product ID,
            // then device ID 0.
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// Sync
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            bTargetByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// DataMessage
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            bTargetByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// msg type;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            // The length goes low byte first: 70 & 0xFF gives 70, and 70 >> 8 gives 0.
            packetLength = 70;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)  packetLength;           // length
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (packetLength >> 8);     //
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            GlobalVariables.bEthernetSendBuffer.Value = 0;	// deviceID
            GlobalVariables.bEthernetSendBuffer.NextWrite();
               
            
            // Each name char is narrowed to a byte, keeping only its low 8 bits.
            for (i = 0; i < 20; i++)
            {// WeldController Node name;
                bTargetByte = (byte) GlobalVariables.objActiveGeneralTable.sNodeName[i];
                GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            bTargetByte = GlobalVariables.objActiveGeneralTable.bOperationalMode;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// OperationalMode;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaultHandling;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaultHandling;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaultRptDuration;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaultReportToDuration
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaultRptSP;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaultRptSP
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaultRptSA;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaultRptSA
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaulRptNGA;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaulRptNGA
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNonPTFaulRptAFC;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NonPTFaulRptAFC
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bGasType;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// GasType
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldStartSelect;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldStartSelect
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Reverses the download conversion: the float is stored in fDummy and sent as bDummy0
            // through bDummy3 in that order.
            GlobalVariables.uDummy.fDummy = GlobalVariables.objActiveGeneralTable.fWeldStartCurrentLevel;
            
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0; // WeldStartCurrentLevel byte 0
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1; // WeldStartCurrentLevel byte 1
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2; // WeldStartCurrentLevel byte 2
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3; // WeldStartCurrentLevel byte 3
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            
            // Two zero placeholder bytes are sent where the table has no value.
            GlobalVariables.bEthernetSendBuffer.Value = 0x0;// IgnoreWeldStartUnder_8
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = 0x0;// Dummy2
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldReportOptions;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldReportOptions
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bNthRate;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// NthRate
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bAdvanceSettings;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// AdvanceSettings
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bCurrentSensorScale;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// CurrentSensorScale
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bSampleRate;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// SampleRate
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Sent as the constant 1, whatever the table holds.
            GlobalVariables.bEthernetSendBuffer.Value = 0x1;// VoltageDetect // Always Single Threashold Voltage
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Only the low byte of each ushort is sent. For example, 300 would go out as 44, which
            // matches the single byte the download accepts.
            bTargetByte = (byte) GlobalVariables.objActiveGeneralTable.usWeldEndInNumberOfSamples;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldEndInNumberOfSamples
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = (byte) GlobalVariables.objActiveGeneralTable.usPreAcquireTime;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// PreAcquireTime
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = (byte) GlobalVariables.objActiveGeneralTable.usPostAcquireTime;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// PostAcquireTime
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bSensorEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// SensorEnable
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// GlobalDisableAnalysis
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldNumberResetEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldNumberResetEnable
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldNumberResetOptions;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldNumberResetOptions
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldFaultResetRequired;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldFaultResetRequired
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldFalutResetSource;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldFalutResetSource
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bStartOfDayHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// StartOfDayHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bStartOfDayMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// StartOfDayMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS1_StartHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S1_StartHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS1_StartMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S1_StartMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS2_StartHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S2_StartHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS2_StartMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S2_StartMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS3_StartHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S3_StartHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS3_StartMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S3_StartMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bShiftEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// ShiftEnable
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS1_EndHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S1_EndHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS1_EndMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S1_EndMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS2_EndHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S2_EndHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS2_EndMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S2_EndMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS3_EndHr;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S3_EndHr
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bS3_EndMin;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// S3_EndMin
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bPartFaultTorchControl;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// PartFaultTorchControl
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = GlobalVariables.objActiveGeneralTable.bWeldFaultTorchControl;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// WeldFaultTorchControl
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Sent unconditionally. After a download that failed the version check, the value is
            // 0.
            bTargetByte = GlobalVariables.objActiveGeneralTable.bAdvanceSettings2;
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;// AdvanceSettings2
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Checksum receives the frame start index and packetLength. Only the low byte of its
            // result is written, after the last field and before the 0x55 terminator.
            bTargetByte = (byte) Checksum(index, packetLength);
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte; // Checksum
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTargetByte = 0x55; //Terminator
            GlobalVariables.bEthernetSendBuffer.Value = bTargetByte;  // Terminator
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Creates part 0 with 98 numbered welds, each with one schedule. Every record is written
        /// to its table and mirrored into in-memory objects, and the finished part is added to
        /// lActivePartList.
        /// </summary>
        public void BuildNonPT_PartandWelds()
        {
            int i;
            PartClass objPart = new PartClass();
            TablePart objTablePart = new TablePart();
            
            #region PartGeneration
            // The part row starts from defaults and is then given ID 0 and 98 welds. It is written
            // before being copied into the PartClass object that collects the welds.
            objTablePart.InitPartTableToDefaults();
            objTablePart.usPartID = 0;// Static
            objTablePart.usNumberOfWelds = 98;

            objTablePart.WriteTablePart();
            objPart = objTablePart.CopyTablePartSettingsToPartClass(objPart);


            #endregion

            #region WeldGeneration
            // Runs for i from 0 to 97, so weld numbers and weld IDs run from 1 to 98, matching
            // usNumberOfWelds.
            for (i = 0; i < 98; i++)
            {
                int j, WeldNosCount;
                
                TableWeld objTableWeld = new TableWeld();
                objTableWeld.InitWeldTableToDefaults();
                objTableWeld.usPartID = 0;// Static
                objTableWeld.usWeldNumber = (ushort)(i + 1);
                objTableWeld.usWeldID = (ushort) (i + 1); //Static

                // Removes the default label one char at a time from the end, leaving it empty so
                // the Append below produces exactly the new label.
                for (j = objTableWeld.sWeldLabel.Length; j > 0; j--)
                {
                    objTableWeld.sWeldLabel.Remove(WeldNosCount = j - 1, 1);
                }

                // The format "00" pads to two digits. For example, i of 4 gives "05". The largest
                // value is 98, so Weld_Nos[1] always exists.
                string Weld_Nos = (i + 1).ToString("00");

                // Builds a fixed 20-char label: "Weld 05" followed by 13 spaces.
                char[] WeldLabel = { 'W', 'e', 'l', 'd', ' ', Weld_Nos[0], Weld_Nos[1], ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ', ' ' };
                objTableWeld.sWeldLabel.Append(WeldLabel);

                // The weld row is saved before being copied into a Weld, which is appended to the
                // part's weld list in weld-number order.
                objTableWeld.WriteTableWeld();
                
                Weld objWeld = new Weld();
                objWeld = objTableWeld.CopyTableWeldSettingsToWeld(objWeld);
                objPart.lWeldList.Add(objWeld);
                
                #region WeldScheduleGeneration
                // Each weld gets one schedule keyed by part 0 and the same weld ID. The schedule
                // is saved and then attached to that weld's lScheduleList.
                TableWeldSchedule objTableWeldSchedule = new TableWeldSchedule();
                objTableWeldSchedule.InitWeldScheduleTableToDefaults();
                objTableWeldSchedule.usPartID = 0;// Static
                objTableWeldSchedule.usWeldID = (ushort) (i + 1); // Static
                
                objTableWeldSchedule.WriteTableWeldSchedule();
                WeldSchedule objWeldSchedule = new WeldSchedule();
                objWeldSchedule = objTableWeldSchedule.CopyTableWeldScheduleSettingsToWeldSchedule(objWeldSchedule);
                objWeld.lScheduleList.Add(objWeldSchedule);
                
                #endregion
            }
            #endregion

            #region ActivePartList
            // The part is added only after all 98 welds and schedules are attached.
            GlobalVariables.lActivePartList.Add(objPart);
            #endregion
        }

        /// <summary>
        /// Applies a login or logout message to GlobalVariables.sUserLoginStruct, updates the
        /// trigger-disable minor state under the torch-control settings, and then sets the login
        /// bit in the EtherNet/IP control byte. That bit is sent after either kind of message.
        /// </summary>
        public void HandleUserLoginEvent()
        {
            byte lCode;
            byte miniumCode;

            int msgOffset = 7; // Skip message header bytes.
            int i;
            
            // The code byte is at offset 7. A value of 1 means login, and any other value is
            // handled as logout.
            lCode = this.bMessageArray[msgOffset++];
            if (lCode == 1) // Login
            {
                bool newClientAllocated = false;

                // The search starts at slot 1, so login never fills slot 0. The first free slot is
                // filled, and the loop exits at the next check. If every slot is busy, nothing is
                // stored, but the torch logic below still runs.
                for (i = 1; i < GlobalVariables.sUserLoginStruct.Length; i++)
                {
                    if (newClientAllocated)
                    {
                        break;
                    }

                    if (!(GlobalVariables.sUserLoginStruct[i].bStatus))
                    {
                        ushort value;
                        int byteIndex;

                        newClientAllocated = true;

                        GlobalVariables.sUserLoginStruct[i].bStatus = true;
                        // The access level is little-endian at offsets 8 and 9. For example, bytes
                        // 0x05 and 0x01 give 0x0105, which is 261.
                        value = this.bMessageArray[msgOffset++];
                        value = (ushort) (value | ((ushort) (this.bMessageArray[msgOffset++] << 8))); ;
                        GlobalVariables.sUserLoginStruct[i].uiAccessLevel = value;
                        
                        // The badge follows at offset 10, with as many bytes as the slot's badge
                        // array holds. The user name comes next, then one role byte.
                        for (byteIndex = 0;
                             byteIndex < GlobalVariables.sUserLoginStruct[i].bBadgeId.Length;
                             byteIndex++)
                        {
                            GlobalVariables.sUserLoginStruct[i].bBadgeId[byteIndex] =
                                this.bMessageArray[msgOffset++];
                        }
                        

                        for (byteIndex = 0;
                             byteIndex < GlobalVariables.sUserLoginStruct[i].bUserName.Length;
                             byteIndex++)
                        {
                            GlobalVariables.sUserLoginStruct[i].bUserName[byteIndex] =
                                this.bMessageArray[msgOffset++];
                        }
                        // The role byte is cast to CP_PERSONA without a range check.
                        GlobalVariables.sUserLoginStruct[i].bRole = (GlobalVariables.CP_PERSONA) this.bMessageArray[msgOffset++];
                    }
                }

                // With bit 0 of bAdvanceSettings2 clear, the trigger-disable bits are cleared only
                // when bit 7 (value 128) of bAdvanceSettings is set and someone is logged in.
                if( 0 == (GlobalVariables.objActiveGeneralTable.bAdvanceSettings2 & 1) ) // Part start operator
                {
                    if (0 != (GlobalVariables.objActiveGeneralTable.bAdvanceSettings & 128) ) // Torch control
                    {
                        if (true == GeneralStatic.AnyOneLoggedIn())
                        {
                            // Clears bit 1 and sends a state message, then clears bit 0 and sends
                            // another. For example, a state of 0x03 becomes 0x01, and then 0x00.
                            GeneralStatic.PossibleTorchEnableUserLogin();
                            // Updating usernam/password minor-code & state major-code and bit for torch disable
                            miniumCode = 2;
                            // The byte complement of 2 is 0xFD, so the AND below clears only bit
                            // 1.
                            miniumCode = (byte) ~miniumCode; // Toggling bits so as to reset
                            GlobalVariables.bTriggerDisableMinorState &= miniumCode;
                            
                            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
                            
                            miniumCode = 1;
                            miniumCode = (byte) ~miniumCode; // Toggling bits so as to reset
                            GlobalVariables.bTriggerDisableMinorState &= miniumCode;

                            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
                        }
                    }
                }
                else
                {
                    // With bit 0 of bAdvanceSettings2 set, PartStartOperatorAccess decides whether
                    // the same two bits are cleared.
                    if( true == GeneralStatic.PartStartOperatorAccess() )
                    {
                        GeneralStatic.PossibleTorchEnableUserLogin();

                        miniumCode = 2;
                        miniumCode = (byte) ~miniumCode; // Toggling bits so as to reset
                        GlobalVariables.bTriggerDisableMinorState &= miniumCode;

                        Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);

                        miniumCode = 1;
                        miniumCode = (byte) ~miniumCode; // Toggling bits so as to reset
                        GlobalVariables.bTriggerDisableMinorState &= miniumCode;

                        Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);

                    }
                }
            }
            else
            {
                // The buffer is sized from slot 0's name length. Both the decode and the matching
                // below use that length for every slot.
                byte[] tempUserNameBuffer = new byte[GlobalVariables.sUserLoginStruct[0].bUserName.Length];
                string userNameRequestedToLogout, savedUserName;
               
                bool statusChangedToFalse = false;
                
                // The two access-level bytes are read and discarded, and the badge is skipped by
                // its length. This leaves the name at the same offset as in a login message.
                miniumCode = bMessageArray[msgOffset++];
                miniumCode = bMessageArray[msgOffset++];

                msgOffset += GlobalVariables.sUserLoginStruct[0].bBadgeId.Length;
                for (i = 0; i < GlobalVariables.sUserLoginStruct[0].bUserName.Length; i++)
                {
                    tempUserNameBuffer[i] = bMessageArray[msgOffset++];
                }

                // The whole fixed-length field is decoded, padding included. The static
                // string.Equals is an ordinal compare, so a stored name matches only if every byte
                // decodes identically.
                userNameRequestedToLogout = System.Text.Encoding.UTF8.GetString(tempUserNameBuffer,
                                                                                0,
                                                            GlobalVariables.sUserLoginStruct[0].bUserName.Length);

                // Every slot is scanned, including slot 0, but only active slots are compared. The
                // scan stops after the first match, so any later slot with the same name stays
                // logged in.
                for (i = 0; i < GlobalVariables.sUserLoginStruct.Length; i++)
                {
                    int k;

                    if (true == statusChangedToFalse)
                    {
                        break;
                    }
                    if (GlobalVariables.sUserLoginStruct[i].bStatus == true)
                    {
                        savedUserName = System.Text.Encoding.UTF8.GetString(GlobalVariables.sUserLoginStruct[i].bUserName,
                                                             0,
                                                             GlobalVariables.sUserLoginStruct[0].bUserName.Length);
                        if (string.Equals(userNameRequestedToLogout, savedUserName))
                        {
                            statusChangedToFalse = true;
                            GlobalVariables.sUserLoginStruct[i].bStatus = false;
                            GlobalVariables.sUserLoginStruct[i].uiAccessLevel = 0x0;

                            // A cleared slot gets '0' chars in the badge and spaces in the name,
                            // so it no longer matches a real name.
                            for (k = 0; k < GlobalVariables.sUserLoginStruct[i].bBadgeId.Length; k++)
                            {
                                GlobalVariables.sUserLoginStruct[i].bBadgeId[k] = (byte) '0';
                            }

                            for (k = 0; k < GlobalVariables.sUserLoginStruct[i].bUserName.Length; k++)
                            {
                                GlobalVariables.sUserLoginStruct[i].bUserName[k] = (byte) ' ';
                            }
                        }
                    }
                }
                
                // After a logout, when the torch-control bit is set and nobody is left logged in,
                // bit 1 of the minor state is set and announced. TriggerControl is then called
                // with 1.
                if( 0 == (GlobalVariables.objActiveGeneralTable.bAdvanceSettings2 & 1) ) // Part start operator
                {
                    if (0 != (GlobalVariables.objActiveGeneralTable.bAdvanceSettings & 128) ) // Torch control
                    {
                        if (false == GeneralStatic.AnyOneLoggedIn())
                        {
                            GlobalVariables.bTriggerDisableMinorState |= 2; // User login
                            Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable,  GlobalVariables.bTriggerDisableMinorState);
                            Program.dNet1.TriggerControl(1);
                        }
                    }
                }
                else
                {
                    // Called for its effects only. Its result is not used here.
                    GeneralStatic.PartStartOperatorAccess();

                }
            }


            // Runs after both login and logout. Bit 4 (value 16) of bControlByte1 mirrors whether
            // anyone is logged in, and the RTA message that follows carries it.
            if (false == GeneralStatic.AnyOneLoggedIn())
            {
                // The unchecked context is needed because ~16 is the int constant -17. Cast to a
                // byte it becomes 0xEF, which clears only bit 4.
                GlobalVariables.sRTAtEIPStruct.bControlByte1 &= unchecked((byte) ~16); // Login bit
            }
            else
            {
                GlobalVariables.sRTAtEIPStruct.bControlByte1 |= 16; // Login bit
            }

            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            GeneralStatic.DebugMessageUsers();
        }
    }
}
