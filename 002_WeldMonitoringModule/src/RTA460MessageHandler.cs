/*
 * Turns comma-separated text frames arriving in the inbound Ethernet receive buffer into weld-cell
 * commands, and writes the unit's status back as a comma-separated text frame into the send
 * buffer. ProcessRTA460Message finds one frame (start byte 170, payload, CR, LF) and copies it
 * into bMessageArray. It then passes the frame length to ParseRTAtEIPMessage. The parser compares
 * each incoming field with the copy kept in GlobalVariables.sEIPtRTAStruct and acts only on fields
 * or control bits that changed. Many reactions change GlobalVariables.sRTAtEIPStruct and call
 * BuildRTAtEIPMessage at once, so the outbound frame reflects the new state. The smaller helpers
 * only set or clear fields of sRTAtEIPStruct; a change reaches the wire only when
 * BuildRTAtEIPMessage runs later.
 */
namespace WeldMonitoringModule
{
    using OpenNETCF.WindowsCE.Messaging;
    using System;
    using System.Data.SqlServerCe;
    using System.Text;

    /// <summary>
    /// Handles both directions of the text exchange, using shared GlobalVariables state for
    /// buffers, part lists and weld process values.
    /// </summary>
    internal class RTA460MessageHandler
    {
        /// <summary>
        /// Holds the bytes of the current frame, from the start byte to the LF. It is reused on
        /// every call, and ParseRTAtEIPMessage reads from it, so parsing is valid only right after
        /// ProcessRTA460Message has filled it. A frame of 128 bytes or more is never accepted.
        /// </summary>
        private byte[] bMessageArray = new byte[128];

        /// <summary>
        /// Tries to take one complete frame from the receive buffer. The frame is the start byte
        /// 170, then payload bytes, then CR (13), then LF (10). Bytes are read through a temporary
        /// index, and the buffer's CurrentReadIndex is moved only after a complete frame has been
        /// parsed. An incomplete frame therefore leaves CurrentReadIndex where it was, so a later
        /// call starts again from the same start byte once more data has arrived.
        /// </summary>
        public void ProcessRTA460Message()
        {
            int i;
            int readLocation;
            int messageByteCount = 0;
            // Takes the byte count once at entry, so the loop below never reads beyond the bytes
            // counted at this moment.
            int DataCount = GlobalVariables.bRTA460EthernetReceiveBuffer.Count;
            if (DataCount > 0)
            {
                readLocation = GlobalVariables.bRTA460EthernetReceiveBuffer.CurrentReadIndex;
                // Reads the first unread byte without consuming it; it is stored at index 0 of the
                // frame array whether or not it turns out to be a valid start byte.
                byte DataValue = GlobalVariables.bRTA460EthernetReceiveBuffer.GetDataAtLocation(readLocation);
                this.bMessageArray[messageByteCount++] = DataValue;
                readLocation = GlobalVariables.bRTA460EthernetReceiveBuffer.NextTempIndex(readLocation);
                // A frame must open with 170; any other first byte makes the method call ReSynch
                // and do nothing else.
                if (DataValue == 170)
                {
                    bool CRReceived = false;
                    bool CompleteMessage = false;
                    i = 0;
                    // At most DataCount - 1 bytes follow the start byte. If the loop ends without
                    // CR then LF, CompleteMessage stays false and nothing is parsed.
                    while (i < (DataCount - 1))
                    {
                        // Stops before the frame array would overflow: a frame with no CR LF
                        // within 128 bytes makes the method call ReSynch and drop it.
                        if (messageByteCount >= this.bMessageArray.Length)
                        {
                            GlobalVariables.bRTA460EthernetReceiveBuffer.ReSynch();
                            break;
                        }
                        DataValue = GlobalVariables.bRTA460EthernetReceiveBuffer.GetDataAtLocation(readLocation);
                        this.bMessageArray[messageByteCount++] = DataValue;
                        readLocation = GlobalVariables.bRTA460EthernetReceiveBuffer.NextTempIndex(readLocation);
                        // CR only arms the check; the frame ends on the very next byte, whatever
                        // its value.
                        if (!CRReceived)
                        {
                            if (DataValue == 13)
                            {
                                CRReceived = true;
                            }
                        }
                        else
                        {
                            // A CR must be followed directly by LF. Any other byte makes the
                            // method call ReSynch and abandon the frame, so a bare CR in the
                            // payload is not allowed.
                            if (DataValue != 10)
                            {
                                GlobalVariables.bRTA460EthernetReceiveBuffer.ReSynch();
                            }
                            else
                            {
                                CompleteMessage = true;
                            }
                            break;
                        }
                        i++;
                    }
                    // i is the loop index at which LF was read. Example: bytes
                    // 170,'1',',','2',13,10 give CR at i=3 and LF at i=4. The frame is then i + 2
                    // = 6 bytes long, counting the start byte, CR and LF.
                    if (CompleteMessage)
                    {
                        this.ParseRTAtEIPMessage(i + 2);
                        // Commits the read only now, after parsing, so the buffer moves past
                        // exactly the bytes of this frame.
                        GlobalVariables.bRTA460EthernetReceiveBuffer.CurrentReadIndex = readLocation;
                    }
                }
                else
                {
                    // A wrong first byte is not consumed here; recovery is left to ReSynch.
                    GlobalVariables.bRTA460EthernetReceiveBuffer.ReSynch();
                }
            }
        }

        /// <summary>
        /// iMessageLength is the full frame length, including the start byte, CR and LF. Fields 0
        /// to 15 are decimal numbers, and field 16 is an ASCII text of up to 20 characters. Each
        /// action is chosen by comparing a field with the value stored from the previous frame, and
        /// the stored value is then updated. A field that repeats the same value therefore triggers
        /// nothing.
        /// </summary>
        public void ParseRTAtEIPMessage(int iMessageLength)
        {
            int counter;
            bool bValidPresentJob;
            // Skips the start byte at index 0 and drops the trailing CR and LF, which gives length
            // - 3 payload bytes. In the 6-byte example this is "1,2".
            string sMessageString = Encoding.ASCII.GetString(this.bMessageArray, 1, iMessageLength - 3);
            string simpleString = sMessageString;
            char[] separators = new char[] { ',' };
            string[] strArray = simpleString.Split(separators);
            // At least 17 fields are needed, because index 0x10 (16) is read below. Shorter frames
            // are ignored entirely, and any fields after index 16 are never read. A comma inside
            // the text field splits it into extra fields.
            if (strArray.Length <= 0x10)
            {
                return;
            }
            // Convert.ToByte and the other Convert calls throw on text that is not a number or is
            // out of range. Such an exception leaves the method before any stored state has been
            // changed.
            GlobalVariables.RTA_EIP_INPUT_STRUCT tempRTAtEIPStruct = new GlobalVariables.RTA_EIP_INPUT_STRUCT();
            tempRTAtEIPStruct.bControlByte0 = Convert.ToByte(strArray[0]);
            tempRTAtEIPStruct.bControlByte1 = Convert.ToByte(strArray[1]);
            tempRTAtEIPStruct.bJobID = Convert.ToByte(strArray[2]);
            tempRTAtEIPStruct.bPartID = Convert.ToByte(strArray[3]);
            tempRTAtEIPStruct.bSubID = Convert.ToByte(strArray[4]);
            tempRTAtEIPStruct.bStyleID = Convert.ToByte(strArray[5]);
            // Field 7 is the high byte and field 6 the low byte. Example: field 6 = "2" and field
            // 7 = "1" give 1 * 256 + 2 = 258.
            tempRTAtEIPStruct.ui16WeldID = (ushort) ((Convert.ToUInt16(strArray[7]) * 0x100) + Convert.ToUInt16(strArray[6]));
            tempRTAtEIPStruct.bWPPMResets = Convert.ToByte(strArray[8]);
            tempRTAtEIPStruct.bDowntimeReason = Convert.ToByte(strArray[9]);
            // Fields 10 to 14 are written straight to the global cell-state array on every frame,
            // without any change detection.
            GlobalVariables.bEIPtRTA_CellStates[0] = Convert.ToByte(strArray[10]);
            GlobalVariables.bEIPtRTA_CellStates[1] = Convert.ToByte(strArray[11]);
            GlobalVariables.bEIPtRTA_CellStates[2] = Convert.ToByte(strArray[12]);
            GlobalVariables.bEIPtRTA_CellStates[3] = Convert.ToByte(strArray[13]);
            GlobalVariables.bEIPtRTA_CellStates[4] = Convert.ToByte(strArray[14]);
            tempRTAtEIPStruct.ui32RTAHealthStatus = Convert.ToUInt32(strArray[15]);
            // Control byte 0 is handled only when it differs from the last stored value. XOR with
            // the stored byte marks the changed bits, and AND with the new byte picks the bits
            // that went from 0 to 1.
            if (tempRTAtEIPStruct.bControlByte0 != GlobalVariables.sEIPtRTAStruct.bControlByte0)
            {
                if (!GlobalVariables.objWeldProcess.bWeldState)
                {
                    // Bit 0 drives part tracking only when the active part table sets
                    // bPartStartSelect to 1 and the bit actually changed.
                    if ((GlobalVariables.objActivePartGeneralTable.bPartStartSelect == 1) && (((tempRTAtEIPStruct.bControlByte0 ^ GlobalVariables.sEIPtRTAStruct.bControlByte0) & 1) == 1))
                    {
                        // A rising bit 0 may start a new part; a falling bit 0 ends tracking of
                        // the current part.
                        if ((tempRTAtEIPStruct.bControlByte0 & 1) == 1)
                        {
                            // A start is blocked when the part-fault-required setting is 1 and the
                            // part tracker still reports an error.
                            if ((GlobalVariables.objActivePartGeneralTable.bPartFaultRequiredEnable != 1) || (GlobalVariables.objPartTracking.iPartError == 0))
                            {
                                // When bit value 2 of the advanced tracking settings is set, a
                                // part ID sent in this frame replaces the selected part. The
                                // stored incoming part ID is updated here as well, so the part ID
                                // check further down does not fire again for the same value.
                                if ((tempRTAtEIPStruct.bPartID != GlobalVariables.usCurrentPartID) && ((GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings & 2) != 0))
                                {
                                    GlobalVariables.usSelectedPartID = tempRTAtEIPStruct.bPartID;
                                    GlobalVariables.sEIPtRTAStruct.bPartID = tempRTAtEIPStruct.bPartID;
                                }
                                // The selected part must exist in the active part list. If it does
                                // not, no part starts and the current part stays as it was.
                                bValidPresentJob = false;
                                for (counter = 0; counter < GlobalVariables.lActivePartList.Count; counter++)
                                {
                                    if (GlobalVariables.lActivePartList[counter].usPartID == GlobalVariables.usSelectedPartID)
                                    {
                                        bValidPresentJob = true;
                                        break;
                                    }
                                }
                                if (bValidPresentJob)
                                {
                                    GlobalVariables.usCurrentPartID = GlobalVariables.usSelectedPartID;
                                    GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                                    // A part with no welds defined gets a temporary weld and
                                    // schedule before tracking starts.
                                    if (GlobalVariables.objCurrentPart.usNumberOfWelds == 0)
                                    {
                                        GeneralStatic.TemporaryWeldandSchedule();
                                    }
                                    GlobalVariables.objPartTracking.StartNewPart();
                                }
                            }
                        }
                        else
                        {
                            // Runs on a falling bit 0 whether or not a weld-tracking start was
                            // ever accepted.
                            GlobalVariables.objPartTracking.HandlePartTrackingEnd();
                        }
                    }
                    // A rising bit 1 resets alarms with argument 0, and a rising bit 2 does so
                    // with argument 1; each first sets the alarm reset source to 2.
                    if ((((tempRTAtEIPStruct.bControlByte0 ^ GlobalVariables.sEIPtRTAStruct.bControlByte0) & 2) != 0) && ((tempRTAtEIPStruct.bControlByte0 & 2) != 0))
                    {
                        GlobalVariables.bResetAlarmSource = 2;
                        GlobalVariables.objFaultReporting.GlobalResetAlarmSpecificallyFromDIO(0);
                    }
                    if ((((tempRTAtEIPStruct.bControlByte0 ^ GlobalVariables.sEIPtRTAStruct.bControlByte0) & 4) != 0) && ((tempRTAtEIPStruct.bControlByte0 & 4) != 0))
                    {
                        GlobalVariables.bResetAlarmSource = 2;
                        GlobalVariables.objFaultReporting.GlobalResetAlarmSpecificallyFromDIO(1);
                    }
                }
                // Bit 7 is checked even during a weld. Setting it turns the simulator on with a
                // simulated weld length of 60000, and clearing it raises the forced weld-end flag.
                if (((tempRTAtEIPStruct.bControlByte0 ^ GlobalVariables.sEIPtRTAStruct.bControlByte0) & 0x80) != 0)
                {
                    if ((tempRTAtEIPStruct.bControlByte0 & 0x80) != 0)
                    {
                        GlobalVariables.uiSimulatedWeldLength = 60000;
                        GlobalVariables.bGlobalENABLE_SIMULATOR = true;
                    }
                    else
                    {
                        GlobalVariables.bGlobalSimulatedForceWeldEnd = true;
                    }
                }
                // Stored last, so every comparison above was made against the previous frame's
                // byte.
                GlobalVariables.sEIPtRTAStruct.bControlByte0 = tempRTAtEIPStruct.bControlByte0;
            }
            // Control byte 1 uses the same rule: XOR with the stored byte finds changed bits. The
            // incoming byte is stored at the end of this block.
            if (tempRTAtEIPStruct.bControlByte1 != GlobalVariables.sEIPtRTAStruct.bControlByte1)
            {
                // Both edges of bit 0 are handled. The ignore-weld state is mirrored in bit value
                // 0x20 of the outbound control byte 1 and sent at once. Both button reports use
                // the weld number of the active weld, so lWeldList must hold an entry at
                // usActiveWeldIndex.
                if (((tempRTAtEIPStruct.bControlByte1 ^ GlobalVariables.sEIPtRTAStruct.bControlByte1) & 1) != 0)
                {
                    if ((tempRTAtEIPStruct.bControlByte1 & 1) != 0)
                    {
                        GlobalVariables.objWeldProcess.bIgnoreWeld = true;
                        Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_IGNORE_ON, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte) (GlobalVariables.sRTAtEIPStruct.bControlByte1 | 0x20);
                    }
                    else
                    {
                        byte bTempByte;
                        GlobalVariables.objWeldProcess.bIgnoreWeld = false;
                        Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_IGNORE_OFF, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                        // Clears only bit value 0x20 of the outbound control byte 1, leaving its
                        // other bits as they were. Example: 0x32 becomes 0x12.
                        bTempByte = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                        byte tempByte = 0x20;
                        tempByte = (byte) ~tempByte;
                        bTempByte = (byte) (bTempByte & tempByte);
                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTempByte;
                    }
                    Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                }
                // A rising bit 1 disables the torch. A falling bit 1 re-enables it only if
                // PLC_RTA_ButtonRpt_RequestTriggerEnable agrees.
                if (((tempRTAtEIPStruct.bControlByte1 ^ GlobalVariables.sEIPtRTAStruct.bControlByte1) & 2) != 0)
                {
                    if ((tempRTAtEIPStruct.bControlByte1 & 2) != 0)
                    {
                        GlobalVariables.bPLCorRTARequestDisable = true;
                        GlobalVariables.objFaultReporting.DisableTorch(3);
                        GlobalVariables.bWorkFlowDictatedTorchState = 1;
                        Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_TORCH_DISABLE_ID, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                        // Bit value 0x10 of the trigger-disable minor state marks this disable
                        // source. The new minor state is then sent as a TriggerDisable state
                        // message.
                        GlobalVariables.bTriggerDisableMinorState = (byte) (GlobalVariables.bTriggerDisableMinorState | 0x10);
                        Program.objARClientMessageHandler.BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR.TriggerDisable, GlobalVariables.bTriggerDisableMinorState);
                    }
                    else if (GeneralStatic.PLC_RTA_ButtonRpt_RequestTriggerEnable())
                    {
                        // Both disable-request flags are cleared before the second check below.
                        // That check is therefore made with the flags already false.
                        GlobalVariables.bPLCorRTARequestDisable = false;
                        GlobalVariables.bProcessSourcedDisable = false;
                        // Only when this second check passes are the 0x10 minor-state bit cleared,
                        // the torch enabled and the torch-enable button report sent.
                        if (GeneralStatic.PLC_RTA_ButtonRpt_RequestTriggerEnable())
                        {
                            byte bTempByte = 0x10;
                            bTempByte = (byte) ~bTempByte;
                            GlobalVariables.bTriggerDisableMinorState = (byte) (GlobalVariables.bTriggerDisableMinorState & bTempByte);
                            GlobalVariables.objFaultReporting.EnableTorch();
                            GlobalVariables.bWorkFlowDictatedTorchState = 0;
                            Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_TORCH_ENABLE_ID, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                        }
                    }
                }
                // A rising bit 2 sends only a slide-advance button report, with 0 as its value.
                if ((((tempRTAtEIPStruct.bControlByte1 ^ GlobalVariables.sEIPtRTAStruct.bControlByte1) & 4) != 0) && ((tempRTAtEIPStruct.bControlByte1 & 4) != 0))
                {
                    Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_SLIDE_ADVANCE_ID, 0);
                }
                // A rising bit 3 clears bit values 4 and 8 of the outbound control byte 1 and
                // sends the frame. Example: 0x1E becomes 0x12.
                if ((((tempRTAtEIPStruct.bControlByte1 ^ GlobalVariables.sEIPtRTAStruct.bControlByte1) & 8) != 0) && ((tempRTAtEIPStruct.bControlByte1 & 8) != 0))
                {
                    byte bTempByte2 = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                    byte tempByte2 = 4;
                    tempByte2 = (byte) ~tempByte2;
                    bTempByte2 = (byte) (bTempByte2 & tempByte2);
                    tempByte2 = 8;
                    tempByte2 = (byte) ~tempByte2;
                    bTempByte2 = (byte) (bTempByte2 & tempByte2);
                    GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTempByte2;
                    Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                }
                // Stored after all the bit checks, so they all compare against the previous frame.
                GlobalVariables.sEIPtRTAStruct.bControlByte1 = tempRTAtEIPStruct.bControlByte1;
            }
            // A new job ID is reported, and the job ID to be sent is set to 0 before the frame is
            // rebuilt. The outbound job field is therefore "0" after any job change.
            if (tempRTAtEIPStruct.bJobID != GlobalVariables.sEIPtRTAStruct.bJobID)
            {
                Program.objARClientMessageHandler.BuildButtonReport(GlobalVariables.BUTTON_REPORT_JOB_ID, tempRTAtEIPStruct.bJobID);
                GlobalVariables.usJobID = 0;
                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                GlobalVariables.sEIPtRTAStruct.bJobID = tempRTAtEIPStruct.bJobID;
            }
            // Applies a part ID change even when no part start took place. It works only when bit
            // value 2 of the advanced tracking settings is set, and the stored value is updated
            // only then.
            if ((tempRTAtEIPStruct.bPartID != GlobalVariables.sEIPtRTAStruct.bPartID) && ((GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings & 2) != 0))
            {
                GlobalVariables.usSelectedPartID = tempRTAtEIPStruct.bPartID;
                GlobalVariables.sEIPtRTAStruct.bPartID = tempRTAtEIPStruct.bPartID;
            }
            // In operational mode 1, the weld ID selects the program number, but only for values
            // below 0x62 (98). In any other mode it is passed on as the externally sourced weld
            // ID. Both cases store the value, so an ignored value of 98 or more is not retried.
            if (tempRTAtEIPStruct.ui16WeldID != GlobalVariables.sEIPtRTAStruct.ui16WeldID)
            {
                if (GlobalVariables.objActiveGeneralTable.bOperationalMode != 1)
                {
                    GlobalVariables.iAxcessESourcedWeldID = tempRTAtEIPStruct.ui16WeldID;
                }
                else if (tempRTAtEIPStruct.ui16WeldID < 0x62)
                {
                    // Fits in a byte because the value is below 98.
                    GlobalVariables.bProgramNumber = (byte) tempRTAtEIPStruct.ui16WeldID;
                }
                GlobalVariables.sEIPtRTAStruct.ui16WeldID = tempRTAtEIPStruct.ui16WeldID;
            }
            // The part is looked up by the outbound struct's part ID, not the incoming one. If
            // nothing matches, only the two 32-byte arrays are updated below.
            int tempPartIndex = 0;
            bValidPresentJob = false;
            for (counter = 0; counter < GlobalVariables.lActivePartList.Count; counter++)
            {
                if (GlobalVariables.lActivePartList[counter].usPartID == GlobalVariables.sRTAtEIPStruct.bPartID)
                {
                    tempPartIndex = counter;
                    bValidPresentJob = true;
                    break;
                }
            }
            // A text of 1 to 20 characters is copied into both 32-byte ASCII arrays and padded
            // with spaces (0x20). An empty or longer text blanks both arrays and leaves the part
            // barcode and name unchanged.
            if ((strArray[0x10].Length != 0) && (strArray[0x10].Length <= 20))
            {
                // Each char is cast to a byte, so only the low 8 bits of a non-ASCII character are
                // kept.
                for (counter = 0; counter < strArray[0x10].Length; counter++)
                {
                    byte tempValue = (byte) strArray[0x10][counter];
                    GlobalVariables.bEIPtRTA_ASCIIString[counter] = tempValue;
                    GlobalVariables.bRTAtEIP_ASCIIString[counter] = tempValue;
                    // Always true here, because the text is at most 20 characters long. The part
                    // barcode and active part name take the same characters.
                    if (counter < 20)
                    {
                        if (bValidPresentJob)
                        {
                            GlobalVariables.lActivePartList[tempPartIndex].sPartBarCode[counter] = (char) tempValue;
                            GlobalVariables.sActivePartName[counter] = (char) tempValue;
                        }
                    }
                }
                // Pads the arrays to 32 bytes and the barcode and name to 20. Example: "AB" gives
                // 'A','B' plus 30 spaces in each array, and 'A','B' plus 18 spaces in the barcode.
                for (counter = 0; counter < (0x20 - strArray[0x10].Length); counter++)
                {
                    GlobalVariables.bEIPtRTA_ASCIIString[strArray[0x10].Length + counter] = 0x20;
                    GlobalVariables.bRTAtEIP_ASCIIString[strArray[0x10].Length + counter] = 0x20;
                    if (strArray[0x10].Length < 20)
                    {
                        if ((counter < (20 - strArray[0x10].Length)) && bValidPresentJob)
                        {
                            GlobalVariables.lActivePartList[tempPartIndex].sPartBarCode[strArray[0x10].Length + counter] = ' ';
                            GlobalVariables.sActivePartName[strArray[0x10].Length + counter] = ' ';
                        }
                    }
                }
            }
            else
            {
                // 32 spaces, the same length as the padded form.
                for (counter = 0; counter < 0x20; counter++)
                {
                    GlobalVariables.bEIPtRTA_ASCIIString[counter] = 0x20;
                    GlobalVariables.bRTAtEIP_ASCIIString[counter] = 0x20;
                }
            }
        }

        /// <summary>
        /// Appends one status frame to the send buffer. Each byte is placed in Value and committed
        /// with NextWrite. Numbers are written as decimal ASCII text and separated by commas
        /// (0x2C). The 32 raw bytes of bRTAtEIP_ASCIIString come next, followed directly by CR LF,
        /// with no comma after the text. No 170 start byte is written. Callers change
        /// sRTAtEIPStruct first and then call this method.
        /// </summary>
        public void BuildRTAtEIPMessage()
        {
            byte myChar;
            int counter;
            // Field order: control bytes 0 to 2, weld confidence result, job ID, then the current
            // part's ID.
            string bytesString = GlobalVariables.sRTAtEIPStruct.bControlByte0.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bControlByte1.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bControlByte2.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.bWeldConfidenceResult.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.usJobID.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.objCurrentPart.usPartID.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            // Two fixed "0" fields (0x30 is the character '0').
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            // The weld number is split into a low-byte field and a high-byte field. Example: 300
            // becomes "44" and then "1".
            myChar = (byte) GlobalVariables.usWeldNumber;
            bytesString = myChar.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = (byte) (GlobalVariables.usWeldNumber >> 8);
            bytesString = myChar.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            // Four more fixed "0" fields follow, then the part results and the weld results.
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x30;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bPartResults0.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bPartResults1.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWeldResults0.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWeldResults1.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWeldResults2.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWeldResults3.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWeldResults4.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = GlobalVariables.sRTAtEIPStruct.bWPPM.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            int tempInt;
            // During a weld, the live averages are sent; otherwise the global averages are sent.
            // Current and voltage are multiplied by 10 and truncated. Example: 123.45 becomes
            // 1234.
            if (GlobalVariables.objWeldProcess.bWeldState)
            {
                tempInt = (int) (float) (GlobalVariables.objWeldProcess.fCurrentAverage * 10.0);
            }
            else
            {
                tempInt = (int) (float) (GlobalVariables.objWeldProcess.sSACurrent.fGlobalCurrentAverage * 10.0);
            }
            bytesString = tempInt.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            if (GlobalVariables.objWeldProcess.bWeldState)
            {
                tempInt = (int) (float) (GlobalVariables.objWeldProcess.fVoltageAverage * 10.0);
            }
            else
            {
                tempInt = (int) (float) (GlobalVariables.objWeldProcess.sSAVoltage.fGlobalVoltageAverage * 10.0);
            }
            bytesString = tempInt.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            if (GlobalVariables.objWeldProcess.bWeldState)
            {
                // Wire speed and gas flow are truncated to whole numbers without scaling.
                tempInt = (int) GlobalVariables.objWeldProcess.fWireSpeedAverage;
            }
            else
            {
                tempInt = (int) GlobalVariables.objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage;
            }
            bytesString = tempInt.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            if (GlobalVariables.objWeldProcess.bWeldState)
            {
                tempInt = (int) GlobalVariables.objWeldProcess.fGasFlowAverage;
            }
            else
            {
                tempInt = (int) GlobalVariables.objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage;
            }
            bytesString = tempInt.ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            // The arc duration is split into its low and high 16-bit halves. Example: 70000
            // becomes "4464" and then "1".
            bytesString = ((ushort) GlobalVariables.objWeldProcess.uiArcDuration).ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            bytesString = ((ushort) (GlobalVariables.objWeldProcess.uiArcDuration >> 0x10)).ToString();
            for (counter = 0; counter < bytesString.Length; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = (byte) bytesString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            myChar = 0x2c;
            GlobalVariables.bRTA460EthernetSendBuffer.Value = myChar;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            // Copies all 32 bytes as they are, with no number conversion.
            for (counter = 0; counter < 0x20; counter++)
            {
                GlobalVariables.bRTA460EthernetSendBuffer.Value = GlobalVariables.bRTAtEIP_ASCIIString[counter];
                GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            }
            // The CR LF pair ends the frame, the same terminator the receive side looks for.
            GlobalVariables.bRTA460EthernetSendBuffer.Value = 13;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            GlobalVariables.bRTA460EthernetSendBuffer.Value = 10;
            GlobalVariables.bRTA460EthernetSendBuffer.NextWrite();
            
        }

        /// <summary>
        /// Acts only when the Ethernet status is connected_complete. It sets bit value 2 of the
        /// outbound control byte 1. It sets bit value 0x10 when anyone is logged in and clears it
        /// otherwise, then sends a frame.
        /// </summary>
        public void RTA_EthernetReconnect()
        {
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte) (GlobalVariables.sRTAtEIPStruct.bControlByte1 | 2);
                if (GeneralStatic.AnyOneLoggedIn())
                {
                    GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte) (GlobalVariables.sRTAtEIPStruct.bControlByte1 | 0x10);
                }
                else
                {
                    byte bTempByte8 = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                    byte tempByte8 = 0x10;
                    tempByte8 = (byte) ~tempByte8;
                    bTempByte8 = (byte) (bTempByte8 & tempByte8);
                    GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTempByte8;
                }
                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
            }
        }

        /// <summary>
        /// Sets bit 0 and clears bits 1 and 2 of the outbound control byte 0. Example: 0x06 becomes
        /// 0x01.
        /// </summary>
        public void RTA_ClearRTAOututForJoin()
        {
            byte bTempByte = GlobalVariables.sRTAtEIPStruct.bControlByte0;
            bTempByte = (byte) (bTempByte | 1);
            byte tempByte = 2;
            tempByte = (byte) ~tempByte;
            bTempByte = (byte) (bTempByte & tempByte);
            tempByte = 4;
            tempByte = (byte) ~tempByte;
            bTempByte = (byte) (bTempByte & tempByte);
            GlobalVariables.sRTAtEIPStruct.bControlByte0 = bTempByte;
            // Loads the current weld number and zeroes the weld results before sending, so the
            // frame carries the cleared results.
            GlobalVariables.sRTAtEIPStruct.ui16WeldID = GlobalVariables.usWeldNumber;
            this.RTA_ClearWeldFaults();
            this.BuildRTAtEIPMessage();
        }

        /// <summary>
        /// Copies the weld process fault values into the five weld result bytes but sends nothing.
        /// Callers must call BuildRTAtEIPMessage afterwards.
        /// </summary>
        public void RTA_SetWeldFaults()
        {
            GlobalVariables.sRTAtEIPStruct.bWeldResults0 = GlobalVariables.objWeldProcess.bSPProcessFault;
            GlobalVariables.sRTAtEIPStruct.bWeldResults1 = GlobalVariables.objWeldProcess.bSPProcessFault2;
            GlobalVariables.sRTAtEIPStruct.bWeldResults2 = (byte) GlobalVariables.objWeldProcess.usProcessFault;
            GlobalVariables.sRTAtEIPStruct.bWeldResults3 = (byte) (GlobalVariables.objWeldProcess.usProcessFault >> 8);
            // Combines the low nibble and the top nibble of usSAProcessFault into one byte.
            // Example: 0x3005 gives 0x05 | 0x30 = 0x35.
            GlobalVariables.sRTAtEIPStruct.bWeldResults4 = (byte) (((byte) (GlobalVariables.objWeldProcess.usSAProcessFault & 15)) | ((byte) ((GlobalVariables.objWeldProcess.usSAProcessFault & 0xf000) >> 8)));
        }

        /// <summary>
        /// Zeroes the five weld result bytes without sending a frame.
        /// </summary>
        public void RTA_ClearWeldFaults()
        {
            GlobalVariables.sRTAtEIPStruct.bWeldResults0 = 0;
            GlobalVariables.sRTAtEIPStruct.bWeldResults1 = 0;
            GlobalVariables.sRTAtEIPStruct.bWeldResults2 = 0;
            GlobalVariables.sRTAtEIPStruct.bWeldResults3 = 0;
            GlobalVariables.sRTAtEIPStruct.bWeldResults4 = 0;
        }

        /// <summary>
        /// Zeroes the two part result bytes without sending a frame.
        /// </summary>
        public void RTA_ClearPartFaults()
        {
            GlobalVariables.sRTAtEIPStruct.bPartResults0 = 0;
            GlobalVariables.sRTAtEIPStruct.bPartResults1 = 0;
        }

        /// <summary>
        /// Zeroes the outbound control, ID and result fields without sending a frame. The 32-byte
        /// ASCII array is not changed here.
        /// </summary>
        public void RTA_ClearOutputSpace()
        {
            GlobalVariables.sRTAtEIPStruct.bControlByte0 = 0;
            GlobalVariables.sRTAtEIPStruct.bControlByte1 = 0;
            GlobalVariables.sRTAtEIPStruct.bControlByte2 = 0;
            GlobalVariables.sRTAtEIPStruct.bPartID = 0;
            GlobalVariables.sRTAtEIPStruct.bSubID = 0;
            GlobalVariables.sRTAtEIPStruct.bStyleID = 0;
            GlobalVariables.sRTAtEIPStruct.bJobID = 0;
            GlobalVariables.sRTAtEIPStruct.bWeldConfidence = 0;
            GlobalVariables.sRTAtEIPStruct.ui16WeldID = 0;
            GlobalVariables.sRTAtEIPStruct.ui16NextWeldID = 0;
            GlobalVariables.sRTAtEIPStruct.bLoggedInBitMap = 0;
            GlobalVariables.sRTAtEIPStruct.bReserved2 = 0;
            GlobalVariables.sRTAtEIPStruct.bWPPM = 0;
            this.RTA_ClearWeldFaults();
            this.RTA_ClearPartFaults();
        }

        /// <summary>
        /// Finds the part by the outbound part ID. When the part is found and the Contains check on
        /// the barcode's text finds no run of 20 spaces, its first 20 barcode characters are copied
        /// into the outbound ASCII array. Bytes 20 to 31 of the array are not changed, and no frame
        /// is sent.
        /// </summary>
        public void RTA_TransferBarCode()
        {
            int tempPartIndex = 0;
            bool bValidPresentJob = false;
            for (int counter = 0; counter < GlobalVariables.lActivePartList.Count; counter++)
            {
                if (GlobalVariables.lActivePartList[counter].usPartID == GlobalVariables.sRTAtEIPStruct.bPartID)
                {
                    tempPartIndex = counter;
                    bValidPresentJob = true;
                    break;
                }
            }
            if (bValidPresentJob && !GlobalVariables.lActivePartList[tempPartIndex].sPartBarCode.ToString().Contains("                    "))
            {
                for (int counter = 0; counter < 20; counter++)
                {
                    GlobalVariables.bRTAtEIP_ASCIIString[counter] = (byte) GlobalVariables.lActivePartList[tempPartIndex].sPartBarCode[counter];
                }
            }
        }
    }
}
