/*
 * Exchanges part-tracking settings with a remote client as byte frames. The download handler
 * copies payload bytes from bMessageArray, starting at offset 7, into objActivePartGeneralTable.
 * The upload builders append frames to the shared bEthernetSendBuffer in a fixed layout: 0xAA,
 * 0xF0, a zero device id, a two-byte payload size with the low byte first, the product id, a
 * message type, the payload, a checksum byte and 0x55. HandlePartConfigRequest finds a part by ID
 * in lActivePartList and queues its part frame, then frames for each of its welds, sending each
 * weld class only once. Each builder records the buffer's write index before its first byte and
 * passes it to Checksum, so a frame must be written as one unbroken run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;


using System.IO.Ports;

namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /// <summary>
        /// The bytes are read in a fixed order that matches the upload layout: 18 setting bytes at
        /// offsets 7 through 24, one of them a spare at offset 15. Reordering or adding a read
        /// shifts every later field.
        /// </summary>
        public void HandlePartTrackingGeneralDownload()
        {
            // Offset 7 skips the seven header bytes that the upload builders also write before
            // their payload: two start bytes, the device id, two size bytes, the product id and
            // the message type.
            int i = 7; // start from payload
            byte bTempValue;
                       
            // The byte is always consumed, even when it is then ignored, so the offsets of the
            // later fields stay the same in both modes.
            bTempValue = bMessageArray[i++];  // default 0
            // Any operational mode other than 1 takes the received enable value. Mode 1, handled
            // in the else branch, forces part tracking off whatever the client sent.
            if(GlobalVariables.objActiveGeneralTable.bOperationalMode != 1) // application mode
            {
                GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable = bTempValue;
            }
            else  // fixturing mode
            {
                GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable = 0;
            }

            bTempValue = bMessageArray[i++];  // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultHandling = bTempValue;

            bTempValue = bMessageArray[i++];  // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingMissingWelds = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingExtraWelds = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingDurFaults = bTempValue;

            bTempValue = bMessageArray[i++];  // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingSPFaults = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingSAFaults = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPTFaultReportingNGAFaults = bTempValue;

            // The spare byte at offset 15 is read and thrown away only to advance i. The upload
            // writes a zero in the same slot.
            bTempValue = bMessageArray[i++]; // spare
            bTempValue = bMessageArray[i++];
            GlobalVariables.objActivePartGeneralTable.bPartStartSelect = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bGeneralOptions = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bFalseArcStartEnable = bTempValue;
            
            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bFalseArcStartValue = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberEnable = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberSelection = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPartFaultRequiredEnable = bTempValue;

            bTempValue = bMessageArray[i++]; // default 0
            GlobalVariables.objActivePartGeneralTable.bPartFaultResetSource = bTempValue;
                     
            // Runs once, after every field has been assigned, so the table is updated from a
            // complete set of values rather than a partial one.
            GlobalVariables.objActivePartGeneralTable.UpdateTablePartGeneral();
        }

        /// <summary>
        /// Mirrors the download layout byte for byte, so a frame built here can be parsed by
        /// HandlePartTrackingGeneralDownload at the same offsets. A field added here needs a
        /// matching read there and a larger iPayloadSize.
        /// </summary>
        public void HandlePartTrackingGeneralUpload()
        {
            // local variablles
            int iPayloadSize;
            byte bTempValue;
            // start of writing the message
            int iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // start of pdu

            bTempValue = 0xAA;
            // The frame starts at the index captured in iStartIndex. Checksum later uses that
            // index, so nothing else may be written to the buffer between here and the end marker.
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;    // device id, nothing to do
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 20 counts the product id and message type bytes plus the 18 setting bytes (17 fields
            // and one spare). The two start bytes, device id, size bytes, checksum and end marker
            // are not counted.
            iPayloadSize = 20;
            // Low byte first: 20 is sent as 0x14 then 0x00. The download side reads multi-byte
            // values in the same order.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iPayloadSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iPayloadSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.NodetPC_PartGeneralConfigUploadID; // message type
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultHandling;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingMissingWelds;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingExtraWelds;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingDurFaults;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingSPFaults;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingSAFaults;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPTFaultReportingNGAFaults;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // A zero fills the spare slot so bPartStartSelect lands at the same offset the
            // download reads it from.
            bTempValue = 0;  // spares 
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPartStartSelect;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bGeneralOptions;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bFalseArcStartEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bFalseArcStartValue;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberSelection;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPartFaultRequiredEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.objActivePartGeneralTable.bPartFaultResetSource;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // end of pdu
            bTempValue = (byte)Checksum(iStartIndex, iPayloadSize);
            // The checksum is computed over the frame written from iStartIndex with the declared
            // payload size. Only its low byte is sent, after the payload and before the end
            // marker.
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The closing 0x55 comes after the checksum.
            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Answers a request for one part's configuration. If the part is found, it queues the
        /// part-tracking frame, then frames for each of the part's welds. If no part matches,
        /// nothing is written to the send buffer.
        /// </summary>
        public void HandlePartConfigRequest()
        {
            // use payload
            int i = 7;

            // C# evaluates operands left to right, so the byte at offset 7 is the low byte and
            // offset 8 the high byte. For example, 0x34 then 0x12 gives 0x1234, which is 4660.
            ushort usTempMessagePartID = (ushort)(bMessageArray[i++] + (bMessageArray[i++] << 8));
            // local variable initialization
            ushort usTempIndex, usTempListIndex;

            bool bIsFound = false;

            // Stays 0 when no part matches. bIsFound, not this index, decides whether anything is
            // sent.
            usTempIndex = 0;

            // cross verify part ID from active part list and tables
            for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
            {
                // A linear search where the first entry with a matching ID wins, so a duplicate ID
                // later in the list is never reached.
                if (GlobalVariables.lActivePartList[i].usPartID == usTempMessagePartID)
                {
                    // Holds the position in lActivePartList, not the part ID. Every builder called
                    // below indexes the list with it.
                    usTempIndex = (ushort)i;   // list index, always less than 1000
                    bIsFound = true;
                    break;
                }
            }

            // Collects the weld class IDs already sent during this one request, so a class shared
            // by several welds is uploaded only once per request.
            List<byte> lWeldClassList = new List<byte>();      // holds weld class
            //to prevent duplicates

            // send part number data back
            if (bIsFound)
            {
                // weld Class list is needed to prevent upload of duplicate welding parameters
                                               
                // take current part and send part tracking upload
                BuildPartTrackingUpload(usTempIndex);

                // send weld configuration data
                for (usTempListIndex = 0; usTempListIndex < GlobalVariables.lActivePartList[usTempIndex].usNumberOfWelds;
                usTempListIndex++)
                {
                    // The loop runs to usNumberOfWelds, but this guard skips any index at or
                    // beyond lWeldList.Count. If the count exceeds the list length, only the welds
                    // actually in the list produce frames.
                    if (usTempListIndex < GlobalVariables.lActivePartList[usTempIndex].lWeldList.Count)
                    {
                        // A weld with a nonzero class ID gets a reduced config frame plus its
                        // class parameters. A weld with class 0 gets the full weld config frame
                        // and no class frame.
                        if (GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID != 0)
                        {
                            // Every classed weld gets its own reduced frame, and it is queued
                            // before any class frame. For classes 3, 5, 3 the order is: reduced,
                            // class 3, reduced, class 5, reduced.
                            BuildWeldConfigReducedUpload(usTempIndex, usTempListIndex);

                            // if duplicate, do not send weld parameters
                            if (lWeldClassList.Count != 0)
                            {
                                // check for duplicate welding parameters
                                if (!lWeldClassList.Contains(GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID))
                                {
                                    // The class is recorded before its upload is built, so any
                                    // later weld with the same class skips the class frame.
                                    lWeldClassList.Add(GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID);
                                    BuildWeldClassUpload(GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID);
                                }
                            }
                            else
                            {
                                // When the list is empty the class cannot be a duplicate, so the
                                // first classed weld always sends its class. This branch gives the
                                // same result as the Contains check.
                                lWeldClassList.Add(GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID);
                                BuildWeldClassUpload(GlobalVariables.lActivePartList[usTempIndex].lWeldList[usTempListIndex].bWeldClassID);
                            }                            
                        }
                        else
                        {
                            BuildWeldConfigUpload(usTempIndex, usTempListIndex);
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// usTempPartID is a position in lActivePartList, as passed by HandlePartConfigRequest, not
        /// a part ID. It must be below the list count.
        /// </summary>
        public void BuildPartTrackingUpload(ushort usTempPartID)
        {
            // local variablles
            int i;
            int iPayloadSize;
            byte bTempValue;
            // start of writing the message
            int iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // start of pdu

            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;    // device id, nothing to do
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 62 counts the product id and message type (2), part ID (2), weld count (2), alarm
            // enable (1), three 4-byte floats (12), name (20), barcode (20), mode (1) and access
            // level (2).
            iPayloadSize = 62;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iPayloadSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iPayloadSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.NodetPC_PartConfigUploadID;   // message type
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            ushort usTempValue;

            // In operational mode 1 the part ID is sent as 0. The rest of the frame still comes
            // from the selected list entry.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)  // fixturing mode
            {
                usTempValue = 0;
            }
            else
            {
                // Otherwise the part's stored usPartID is sent, low byte first.
                usTempValue = GlobalVariables.lActivePartList[usTempPartID].usPartID;
            }

            GlobalVariables.bEthernetSendBuffer.Value = (byte)usTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTempValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The weld count is sent in the same two-byte, low-first form as the part ID.
            usTempValue = GlobalVariables.lActivePartList[usTempPartID].usNumberOfWelds;

            GlobalVariables.bEthernetSendBuffer.Value = (byte)usTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTempValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The alarm enable is a single byte.
            bTempValue = GlobalVariables.lActivePartList[usTempPartID].bAlarmEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Each float is assigned to uDummy.fDummy, and bDummy0 through bDummy3 are then sent
            // in that order. The next float overwrites fDummy, so each value's four bytes must be
            // sent before the next assignment.
            GlobalVariables.uDummy.fDummy = GlobalVariables.lActivePartList[usTempPartID].fTotalArcTimeLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The clamp time upper limit uses the same four-byte sequence through uDummy.
            GlobalVariables.uDummy.fDummy = GlobalVariables.lActivePartList[usTempPartID].fClampTimeUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The wire-used lower limit is the third and last float, making 12 float bytes in the
            // payload.
            GlobalVariables.uDummy.fDummy = GlobalVariables.lActivePartList[usTempPartID].fWireUsedLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Exactly 20 name elements are sent, each cast to a byte so only its low 8 bits
            // survive. sPartName must hold at least 20 elements for this indexing.
            for (i = 0; i < 20; i++)
            {
                bTempValue = (byte)GlobalVariables.lActivePartList[usTempPartID].sPartName[i];
                GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // The barcode follows the same fixed 20-element rule as the name, so both fields stay
            // the same width on the wire.
            for (i = 0; i < 20; i++)
            {
                bTempValue = (byte)GlobalVariables.lActivePartList[usTempPartID].sPartBarCode[i];
                GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // The mode is a single byte.
            bTempValue = GlobalVariables.lActivePartList[usTempPartID].bMode;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The access level is a two-byte value, sent low byte first.
            usTempValue = GlobalVariables.lActivePartList[usTempPartID].usPartAccessLevel;

            GlobalVariables.bEthernetSendBuffer.Value = (byte)usTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTempValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // end of pdu
            bTempValue = (byte)Checksum(iStartIndex, iPayloadSize);
            // The checksum covers the frame from iStartIndex with the 62-byte payload size. The
            // 0x55 end marker follows it.
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }
       
    }
}
