/*
 * Parses at most one framed message per call from the shared Ethernet receive buffer and acts on
 * it. It reads ahead with a private cursor and commits CurrentReadIndex only after a whole message
 * has been handled; a bad sync byte, an oversized length or a failed footer check calls ReSynch
 * instead. Four message types carry their own short footer, a sum-like byte followed by 0x55, that
 * is checked inline. Every other type is checked by ChecksumFooter and then dispatched on the byte
 * at frame offset 6. Handlers change shared GlobalVariables state (part, weld, joint and
 * weld-class lists, torch and RTA control bits, time, capability level), persist it through the
 * table objects and send replies through this class's other Build methods. If too few bytes are
 * buffered, the method returns with the buffer untouched, so calling it again later picks up the
 * same message once more data has arrived.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;



namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /************************************************************************
         **	LOCAL METHODS														*
         ************************************************************************/
        //methods
        /***********************************************************************************************
         * ARClientMessageHandler:: ProcessARClientMessage()                                                         
         *                                                                                             
         * This method extracts a command from bEthernetReceiveBuffer, if enough of the message is available. 
         * It calls an appropriate "build" function to construct the outgoing message.                 
         * 
         * Parameters: none
         * Return: none
         ***********************************************************************************************/
        public void ProcessARClientMessage()
        {
            // Payload length taken from the two little-endian length bytes of the header. A whole
            // frame is 5 header bytes, then iMessageLength payload bytes, then 2 footer bytes,
            // which is why the completeness checks below compare the buffer Count with
            // iMessageLength + 7.
            int iMessageLength = 0;
            int iIndex = 0;
            // Look-ahead cursor into the receive buffer. It is always advanced with NextTempIndex
            // rather than ++, so the buffer's own stepping rule applies. Until CurrentReadIndex is
            // assigned from it, no byte counts as consumed, and an incomplete message can be
            // parsed again from the start on a later call.
            int iLocalTempEthernetIndex;
            // bTemp1 and bTemp2 are scratch bytes for the mask-and-clear steps on control bytes,
            // and bTemp3 holds a list index in the weld-class case. bTemp holds the byte just
            // read, and later the command or flag byte of the message being handled.
            byte bTemp, bTemp1, bTemp2, bTemp3;
            byte bMessageType, bDataLength;
            // i is shared by every search loop below. Several cases rely on its value after a
            // break, where it still points at the matching entry.
            int i, k, j, sTemp1;
            int tmpPartIndex;
            int tmpIndex;
            ushort usTempValue;
            ushort usTempValue2;
            ushort usTemp1, usTemp2, usTemp3, usTemp4, usTemp5, usTemp6;
            bool bIDFound;
            // Positions in lActivePartList and in a part's lWeldList, found by searching for the
            // part ID and the weld ID carried in the message.
            int iListIndex, iWeldIndex;
            int iTempValue, iJointIndex;
            bool bJointFound;
            byte bWeldFileNumber;
            //build objects
            PartClass tempPartClass = new PartClass();
            // Receives a part that is being removed from lActivePartList, either one replaced by a
            // fresh download or one named in a delete request.
            PartClass objReplacedPart;
            // One fresh weld and one fresh schedule are created per call. Only one case of the
            // dispatch runs per message, so each instance is added to a list at most once. A case
            // that appends them hands these exact objects to the shared lists.
            Weld objNewWeld = new Weld();
            // Added under a new weld either straight after construction or after InitToDefaults,
            // depending on the case that uses it.
            WeldSchedule objNewWeldSchedule = new WeldSchedule();
            
            //make sure the entire header is in before crafting a message
            if (GlobalVariables.bEthernetReceiveBuffer.Count >= 7)
            {
        

                //since the header is available, extract the message
                //get the opcode 0 byte
                iIndex = 0;
                // Parsing starts at the committed read position. Everything read from here on goes
                // through the look-ahead cursor only.
                iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex;
                // Each byte read is also copied into bMessageArray at the same offset it has in
                // the frame. Later code reads fields such as bMessageArray[6], offsets 16 to 35
                // and DATA_BLOCK-relative positions as frame offsets, so header bytes must never
                // be skipped when copying.
                bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                bMessageArray[iIndex++] = bTemp;
                iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                //check the synchro byte
                if (bTemp == 0xAA)
                {
                    //get the message identifier
                    bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                    // Offset 1 chooses between the short-footer family of four types and the CMIID
                    // framing used by every other type.
                    bMessageArray[iIndex++] = bTemp;
                    bMessageType = bTemp;
                    iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                    //If the message is in range, keep going
                    if (bTemp >= 0 && bTemp <= 0xff)
                    {
                        //check the message identifier
                        //for weld control request -- this message came in very frequently
                        //this massage is not a part of the CMIID comm.
                        //it has its own "protocol"
                        switch (bMessageType)
                        {
                            // These four types share a layout: offset 2 is a data-length byte,
                            // offsets 3 and 4 are the payload length, and the footer is validated
                            // inline instead of through ChecksumFooter.
                            case ARCLIENT_CMIID.WELD_CNTRL_B:
                            case ARCLIENT_CMIID.WELD_AVAIL_B:
                            case ARCLIENT_CMIID.GENERIC_ASSET_CONFIG_UP:
                            case ARCLIENT_CMIID.REQUEST_FOR_OPC_UPLOAD:
                                bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                bMessageArray[iIndex++] = bTemp;
                                // bDataLength is used only to compute the expected value of the
                                // first footer byte.
                                bDataLength = bTemp;
                                iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                // Any byte value passes this test, so parsing always goes on to
                                // the length bytes.
                                if (bTemp >= 0 && bTemp <= 0xff)
                                {
                                    //make sure we will have enough bytes in the index
                                    bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                    bMessageArray[iIndex++] = bTemp;
                                    iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                    // Low byte first. For example, 0x2C then 0x01 gives 44 + 256 =
                                    // 300.
                                    iMessageLength = bTemp;
                                    bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                    bMessageArray[iIndex++] = bTemp;
                                    iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                    iMessageLength += (bTemp << 8);
                                    // Lengths of 512 or more are treated as a corrupted header and
                                    // resynchronise the buffer rather than waiting for that many
                                    // bytes.
                                    if (iMessageLength < 512)
                                    {
                                        // If the rest of the frame is not buffered yet, nothing
                                        // happens: the read index is left alone and the same
                                        // header is parsed again next call. For example, a payload
                                        // length of 20 needs at least 27 buffered bytes.
                                        if (GlobalVariables.bEthernetReceiveBuffer.Count >= (iMessageLength + 7))
                                        {
                                            //get the rest of the mesasge
                                            for (i = 0; i < (iMessageLength + 2); i++)
                                            {
                                                // Reads the payload plus both footer bytes. iIndex
                                                // then points one past the last byte, so
                                                // bMessageArray[iIndex - 2] and [iIndex - 1] are the
                                                // two footer bytes.
                                                bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                                iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                                bMessageArray[iIndex++] = bTemp;
                                            }
                                            // Same type value as the outer switch. Here it chooses
                                            // the footer rule and the action for the frame now in
                                            // bMessageArray.
                                            switch (bMessageType)
                                            {
                                                case ARCLIENT_CMIID.WELD_CNTRL_B:
                                                    // The first footer byte must equal 6 plus the
                                                    // data-length byte, and the last must be 0x55. For
                                                    // example, a data length of 3 requires 0x09 followed
                                                    // by 0x55. Any mismatch resynchronises the buffer
                                                    // and sends no status reports.
                                                    if (bMessageArray[iIndex - 2] == (0x06 + bDataLength) && bMessageArray[iIndex - 1] == 0x55)
                                                    {
                                                        // Both status reports are built before the read
                                                        // index is committed on the next line.
                                                        BuildStatusReportGeneralMessage();
                                                        BuildStatusReportSpecificMessage();
                                                        //adjust read index
                                                        GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex = iLocalTempEthernetIndex;
                                                        //send a little debug message
                                                        DebugClass objDebug = new DebugClass();
                                                        // iIndex is reused as the write position in the
                                                        // debug array, since the parsed frame is no longer
                                                        // needed in this case.
                                                        iIndex = 0;
                                                        // The text is "Tick Diff: " (11 characters) followed
                                                        // by an int, which is at most 11 characters, so the
                                                        // length always fits the single length byte written
                                                        // below.
                                                        StringBuilder sTemp2 = new StringBuilder("Tick Diff: ");
                                                        sTemp2.Append((GlobalVariables.iTickDifference.ToString()));
                                                        objDebug.iDebugArray[iIndex++] = 0x01;
                                                        // Debug frame layout: a type byte of 0x01, a length
                                                        // byte, then one byte per character of the text.
                                                        objDebug.iDebugArray[iIndex++] = (byte)sTemp2.Length;
                                                        for (i = 0; i < sTemp2.Length; i++)
                                                        {
                                                            // Casting a char to byte keeps the low 8 bits, so
                                                            // the ASCII letters and digits of this text pass
                                                            // through unchanged.
                                                            objDebug.iDebugArray[iIndex++] = (byte)sTemp2[i];
                                                        }
                                                        // The length recorded covers the type byte, the
                                                        // length byte and the text. For a tick difference of
                                                        // 42 that is 2 + 13 = 15 bytes.
                                                        objDebug.iDebugMsgLength = iIndex;
                                                        Program.objARClientMessageHandler.BuildDebugMessage(objDebug);
                                                    }
                                                    else
                                                    {
                                                        //sanity check didn't pass, resynch
                                                        GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                                    }
                                                    break;
                                                case ARCLIENT_CMIID.WELD_AVAIL_B:
                                                    // Same footer rule as the control request but with a
                                                    // base of 0x0D. For example, a data length of 0
                                                    // expects 0x0D and then 0x55.
                                                    if (bMessageArray[iIndex - 2] == (0x0D + bDataLength) && bMessageArray[iIndex - 1] == 0x55)
                                                    {
                                                        // Same heartbeat value that the CMIID alive report
                                                        // sets below, so this message also counts as a sign
                                                        // of life.
                                                        GlobalVariables.iHeartBeatPolling = 3;
                                                        GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex = iLocalTempEthernetIndex;
                                                        
                                                    }
                                                    else
                                                    {
                                                        //sanity check didn't pass, resynch
                                                        GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                                    }
                                                    break;

                                                // This type and the OPC upload request below are
                                                // accepted without looking at the footer bytes; only
                                                // the length check above applies to them.
                                                case ARCLIENT_CMIID.GENERIC_ASSET_CONFIG_UP:
                                                    // Frame offsets 16 to 35 are copied as 20
                                                    // single-byte characters into the asset name, one
                                                    // byte per char.
                                                    k = 16;
                                                    for (j = 0; j < 20; j++)
                                                    {
                                                        GlobalVariables.objActiveGeneralTable.sAssetName[j] = (char)bMessageArray[k++];
                                                    }
                                                    // The read index is committed before the OPC upload,
                                                    // node name and status replies are built from the
                                                    // new name.
                                                    GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex = iLocalTempEthernetIndex;
                                                    BuildOPCUploadMessage();
                                                    Program.objOPCMessageHandler.SendNodeName();
                                                    Program.objOPCMessageHandler.SendStaus();
                                                    break;
                                                // No payload field is read here; the request alone
                                                // triggers the OPC upload message.
                                                case ARCLIENT_CMIID.REQUEST_FOR_OPC_UPLOAD:
                                                    BuildOPCUploadMessage();
                                                    GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex = iLocalTempEthernetIndex;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //in case the message length happens to be > 512
                                        GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                    }
                                }
                                break;
                            // Every other message type uses CMIID framing. Offset 2 is an extra
                            // identifier byte and offsets 3 and 4 are the payload length, so the
                            // payload starts one byte later than in the four types above.
                            default:
                                //need to check for at least 2 bytes of the message
                                if (GlobalVariables.bEthernetReceiveBuffer.Count >= 9)
                                {
                                    //now the CMIID.MsgMsgStateIdentifier portion
                                    bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                    // The offset-2 byte is stored in bMessageArray for
                                    // ChecksumFooter and is not otherwise examined here.
                                    bMessageArray[iIndex++] = bTemp;
                                    iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                    //check the CMIID
                                    if (bTemp >= 0 && bTemp <= 0xff)
                                    {
                                        //get the message length (first two bytes)
                                        bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                        bMessageArray[iIndex++] = bTemp;
                                        iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                        iMessageLength = bTemp;
                                        bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                        bMessageArray[iIndex++] = bTemp;
                                        iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                        // OR-ing the shifted high byte gives the same result as
                                        // adding it, because the low byte never exceeds 0xFF. For
                                        // example, 0x10 and 0x01 give 0x0110, which is 272.
                                        iMessageLength |= (bTemp << 8);
                                        //establish a conjectural max message length (i.e. work with the assumption no message length
                                        //will be longer than this)
                                        if (iMessageLength < 512)
                                        {
                                            //make the sure the entire messageLength + footer size is in before processing
                                            if (GlobalVariables.bEthernetReceiveBuffer.Count >= (iMessageLength + 7))
                                            {
                                                //get the rest of the mesasge
                                                for (i = 0; i < (iMessageLength + 2); i++)
                                                {
                                                    // Payload plus the two footer bytes are copied so
                                                    // ChecksumFooter can inspect the complete frame.
                                                    bTemp = GlobalVariables.bEthernetReceiveBuffer.GetDataAtLocation(iLocalTempEthernetIndex);
                                                    iLocalTempEthernetIndex = GlobalVariables.bEthernetReceiveBuffer.NextTempIndex(iLocalTempEthernetIndex);
                                                    bMessageArray[iIndex++] = bTemp;
                                                }
                                                // Given the payload length, ChecksumFooter judges
                                                // the frame now held in bMessageArray. A false
                                                // result resynchronises the buffer and runs no
                                                // handler, so no shared state is touched by a
                                                // corrupted message.
                                                if (ChecksumFooter(iMessageLength))
                                                {
                                                    //now branch to take some action depending on the message type
                                                    bMessageType = bMessageArray[6];
                                                    // Dispatch uses the byte at frame offset 6, the
                                                    // second payload byte, not the offset-1 type that
                                                    // chose this path. Case labels come from two
                                                    // constant sets; C# requires them to be compile-time
                                                    // constants with distinct values.
                                                    switch (bMessageType)
                                                    {
                                                        case GlobalVariables.PCtNode_GeneralConfigDownloadID:
                                                            //general config download
                                                            HandleGeneralConfigDownload();
                                                            break;
                                                        case GlobalVariables.PCtNode_PartGeneralConfigDownloadID:
                                                            //part tracking general download
                                                            HandlePartTrackingGeneralDownload();
                                                            break;
                                                        // Resets the heartbeat counter to 3, the same value
                                                        // the WELD_AVAIL_B message sets.
                                                        case GlobalVariables.PCtNode_AliveRptID:
                                                            //heartbeat
                                                            GlobalVariables.iHeartBeatPolling = 3;
                                                            break;
                                                        case ARCLIENT_CMIID.ACTIVE_PART_GENERAL_CONFIG_UP:
                                                            //get the part index
                                                            //operational mode 1 is manual mode
                                                            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)
                                                            {
                                                                usTempValue = 0;
                                                                HandlePartTrackingDownload(usTempValue);
                                                                GlobalVariables.objDLPartTable.WritePartConfigDownloadMessageToDatabase((GlobalVariables.lActivePartList[usTempValue]));
                                                            }
                                                            else
                                                            {
                                                                // Data layout: a 16-bit part ID then a 16-bit weld
                                                                // count, each low byte first. For example, 0x05 0x01
                                                                // is part 261.
                                                                iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                                //get the part ID
                                                                usTempValue = bMessageArray[iIndex++];
                                                                usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                                //get the weld count
                                                                usTempValue2 = bMessageArray[iIndex++];
                                                                usTempValue2 = (UInt16)(usTempValue2 | (bMessageArray[iIndex++] << 8));
                                                                bIDFound = false;
                                                                // Only the first entry with a matching ID is removed
                                                                // from the list and from the database table before
                                                                // the new part is added.
                                                                for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                                {  //we found the ID, therefore override existing entry
                                                                    if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                    {
                                                                        objReplacedPart = GlobalVariables.lActivePartList[i];
                                                                        GlobalVariables.lActivePartList.Remove(objReplacedPart);
                                                                        //Database
                                                                        GlobalVariables.objDLPartTable.DeleteSpecificPartFromTblPart(usTempValue);
                                                                        bIDFound = true;
                                                                        break;
                                                                    }
                                                                }

                                                                // The fresh part gets the emptystring values as
                                                                // barcode and name, and the requested ID. It is
                                                                // appended at the end, so a replaced part moves to
                                                                // the last position in the list.
                                                                tempPartClass.sPartBarCode.Append(GlobalVariables.emptystring);
                                                                tempPartClass.sPartName.Append(GlobalVariables.emptystring);
                                                                tempPartClass.usPartID = usTempValue;
                                                                GlobalVariables.lActivePartList.Add(tempPartClass);
                                                                //add weldinfo entries to the new partinfo element
                                                                tmpPartIndex = GlobalVariables.lActivePartList.Count-1;

                                                                // The new last index is handed to
                                                                // HandlePartTrackingDownload, which fills this
                                                                // entry. The database write on the next line follows
                                                                // the fill so it stores the filled values.
                                                                HandlePartTrackingDownload((UInt16)tmpPartIndex);
                                                                GlobalVariables.objDLPartTable.WritePartConfigDownloadMessageToDatabase((GlobalVariables.lActivePartList[tmpPartIndex]));
                                                                // A weld count of 0 still gives the part one default
                                                                // weld with one default schedule. This keeps
                                                                // lWeldList[0].lScheduleList[0] present for code
                                                                // that reads the first weld and schedule.
                                                                if (usTempValue2 == 0)
                                                                {
                                                                    objNewWeld.InitToDefaults();
                                                                    tmpPartIndex = GlobalVariables.lActivePartList.Count - 1;
                                                                    GlobalVariables.lActivePartList[tmpPartIndex].lWeldList.Add(objNewWeld);
                                                                    objNewWeldSchedule.InitToDefaults();
                                                                    GlobalVariables.lActivePartList[tmpPartIndex].lWeldList[0].lScheduleList.Add(objNewWeldSchedule);
                                                                }
                                                            }
                                                            break;
                                                        case GlobalVariables.PCtNode_WeldConfigDownloadID:
                                                            //weld config download
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            // The first data byte is stepped over, so the 16-bit
                                                            // part ID is read from DATA_BLOCK + 1 and the weld
                                                            // number from DATA_BLOCK + 3, each low byte first.
                                                            bTemp = bMessageArray[iIndex++];
                                                            //get the part ID
                                                            usTempValue = bMessageArray[iIndex++];
                                                            usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                            //get the weld number
                                                            usTempValue2 = bMessageArray[iIndex++];
                                                            usTempValue2 = (UInt16)(usTempValue2 | (bMessageArray[iIndex++] << 8));
                                                            bIDFound = false;
                                                            iListIndex = 0;
                                                            for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                            {
                                                                if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                {
                                                                    iListIndex = i;
                                                                    bIDFound = true;
                                                                    break;
                                                                }
                                                            }
                                                            // An unknown part makes this break leave the switch.
                                                            // The read index is still committed after the
                                                            // switch, so the message is consumed without any
                                                            // change.
                                                            if (!bIDFound)
                                                            {
                                                                break;
                                                            }
                                                            bIDFound = false;
                                                            iWeldIndex = 0;
                                                            // The weld number from the message is matched
                                                            // against usWeldID. A weld created below gets the
                                                            // same value in both usWeldID and usWeldNumber, so
                                                            // later searches by either field find it.
                                                            for (i = 0; i < GlobalVariables.lActivePartList[iListIndex].lWeldList.Count; i++)
                                                            {
                                                                if (GlobalVariables.lActivePartList[iListIndex].lWeldList[i].usWeldID == usTempValue2)
                                                                {
                                                                    iWeldIndex = i;
                                                                    bIDFound = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (!bIDFound)
                                                            {
                                                                //add a new one
                                                                objNewWeld.sWeldName.Append(GlobalVariables.emptystring);
                                                                objNewWeld.usWeldID = usTempValue2;
                                                                objNewWeld.usWeldNumber = usTempValue2;
                                                                //add it
                                                                GlobalVariables.lActivePartList[iListIndex].lWeldList.Add(objNewWeld);
                                                                //find the index
                                                                iWeldIndex = GlobalVariables.lActivePartList[iListIndex].lWeldList.Count - 1;
                                                                // A new weld receives exactly one schedule, so the
                                                                // lScheduleList[0] used by the database write below
                                                                // always exists for it.
                                                                GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex].lScheduleList.Add(objNewWeldSchedule);
                                                            }
                                                            // HandleWeldConfigDownload fills the weld first.
                                                            // Then the weld row and its first schedule are
                                                            // stored, keyed by part ID and weld number.
                                                            HandleWeldConfigDownload(iListIndex, iWeldIndex);
                                                            GlobalVariables.objDLWeldTable.WriteWeldConfigDownloadToDatabase((GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex]), usTempValue);
                                                            GlobalVariables.objDLWeldScheduleTable.WriteWeldScheduleDownloadToDatabase(GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex].lScheduleList[0], usTempValue, usTempValue2);
                                                            //in manual mode, refresh the current part as well
                                                            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 1)
                                                            {
                                                                // In manual mode the running part is a copy, so the
                                                                // changed weld and schedule are also copied into
                                                                // objCurrentPart to take effect at once.
                                                                GlobalVariables.objCurrentPart.CopyWeld_WeldScheduleFromListToCurrentPart(iListIndex, iWeldIndex);
                                                            }
                                                            break;
                                                        case GlobalVariables.PCtNode_ButtonReportID:
                                                            //button command
                                                            bTemp = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK];
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_RESYNCH)
                                                            {
                                                                GlobalVariables.sJoinStruct.iButtonCommand = bTemp;
                                                                // The argument is a requested weld number. The value
                                                                // 0xFFFE is handled in the else branch as the
                                                                // request that finalises the last joint.
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 2] << 8);
                                                                iJointIndex = 0;
                                                                if (iTempValue != 0xFFFE)
                                                                {
                                                                    //finalize the joint of the previously completed weld
                                                                    bJointFound = false;
                                                                    // Finds the joint containing the previously
                                                                    // completed weld. This requires
                                                                    // iPreviousCompletedWeldIndex to be a valid index
                                                                    // into the current part's lWeldList.
                                                                    for (i = 0; i < GlobalVariables.lJointList.Count; i++)
                                                                    {
                                                                        if (GlobalVariables.lJointList[i].usWeldNumber == GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex].usWeldNumber)
                                                                        {
                                                                            iJointIndex = i;
                                                                            bJointFound = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    // The joint is finalised only when welding happened
                                                                    // since the last RESYNCH. Clearing the flag first
                                                                    // means a second RESYNCH without new welding
                                                                    // finalises nothing.
                                                                    if (bJointFound && GlobalVariables.bWeldActivityBetweenRESYNCH)
                                                                    {
                                                                        GlobalVariables.bWeldActivityBetweenRESYNCH = false;
                                                                        // Finalise, report, then apply torch control code 3
                                                                        // with the centerpoint source. The joint report is
                                                                        // built from the finalised joint, so this order
                                                                        // matters.
                                                                        GlobalVariables.lJointList[iJointIndex].FinalizeJoint(GlobalVariables.objWeldProcess, 1, GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                        BuildJointReport(GlobalVariables.lJointList[iJointIndex], GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                        GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.centerpoint;
                                                                        GlobalVariables.objFaultReporting.HandleTorchControl(3, iJointIndex, GlobalVariables.eTorchDisableStatus);
                                                                    }
                                                                    // Join mode is cleared before the next weld is
                                                                    // chosen and set again below only if the new weld
                                                                    // already belongs to a joint.
                                                                    GlobalVariables.sJoinStruct.bJoinOn = false;
                                                                    GlobalVariables.sJoinStruct.iRequestedWeldNumber = (UInt16)iTempValue;
                                                                    GlobalVariables.objPartTracking.ExtractNextWeldInfoBasedOnWeldNumber(iTempValue);
                                                                    // Takes usActiveWeldIndex as it stands after
                                                                    // ExtractNextWeldInfoBasedOnWeldNumber. The weld
                                                                    // just selected becomes the reference for finalising
                                                                    // on the next RESYNCH.
                                                                    GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex = GlobalVariables.usActiveWeldIndex;
                                                                    //is the requested weld already part of a joint
                                                                    bJointFound = false;
                                                                    for (i = 0; i < GlobalVariables.lJointList.Count; i++)
                                                                    {
                                                                        if (GlobalVariables.lJointList[i].usWeldNumber == iTempValue)
                                                                        {
                                                                            iJointIndex = i;
                                                                            bJointFound = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    // Join mode resumes only if the requested weld's
                                                                    // joint has already recorded at least one weld.
                                                                    if (bJointFound && GlobalVariables.lJointList[iJointIndex].uiWeldCount > 0)
                                                                    {
                                                                        GlobalVariables.sJoinStruct.bJoinOn = true;
                                                                    }
                                                                    bWeldFileNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0].bWeldFileNumber;
                                                                    // Only weld-file numbers 1 to 98 are sent to the
                                                                    // device; 0 and 99 or more leave the device's
                                                                    // selection unchanged.
                                                                    if (bWeldFileNumber >= 1 && bWeldFileNumber <= 98)
                                                                    {
                                                                        Program.dNet1.SendWeldFileNumber();
                                                                    }
                                                                    // This flag on objPartTracking is read after the
                                                                    // extraction call. When it is set, the torch is
                                                                    // re-enabled, weld results and the RTA join output
                                                                    // are cleared, and the button report carries the
                                                                    // active weld's number.
                                                                    if (GlobalVariables.objPartTracking.bWeldNumberFound)
                                                                    {
                                                                        GlobalVariables.objFaultReporting.EnableTorch();
                                                                        Program.dNet1.ClearWeldResult();
                                                                        Program.objRTA460MessageHandler.RTA_ClearRTAOututForJoin();
                                                                        BuildButtonReport(bTemp, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                                                                    }
                                                                    else
                                                                    {
                                                                        // If the requested weld was not found, join mode
                                                                        // stays off and no button report is sent.
                                                                        GlobalVariables.sJoinStruct.bJoinOn = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    //finalize the last joint
                                                                    iJointIndex = GlobalVariables.lJointList.Count - 1;
                                                                    // The end-of-sequence value finalises the last joint
                                                                    // without the activity check used above. lJointList
                                                                    // must not be empty here, or the index Count - 1 is
                                                                    // -1.
                                                                    GlobalVariables.lJointList[iJointIndex].FinalizeJoint(GlobalVariables.objWeldProcess, 1, GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                    BuildJointReport(GlobalVariables.lJointList[iJointIndex], GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                    GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.centerpoint;
                                                                    GlobalVariables.objFaultReporting.HandleTorchControl(3, iJointIndex, GlobalVariables.eTorchDisableStatus);
                                                                    GlobalVariables.sJoinStruct.iRequestedWeldNumber = (UInt16)iTempValue;
                                                                    // The found flag is forced on and the report echoes
                                                                    // 0xFFFE itself, since no weld was looked up.
                                                                    GlobalVariables.objPartTracking.bWeldNumberFound = true;
                                                                    GlobalVariables.objFaultReporting.EnableTorch();
                                                                    Program.dNet1.ClearWeldResult();
                                                                    Program.objRTA460MessageHandler.RTA_ClearRTAOututForJoin();
                                                                    BuildButtonReport(bTemp, (UInt16)iTempValue);
                                                                }
                                                            }
                                                            // NEXT works like RESYNCH with several differences.
                                                            // It finalises the previous joint when that joint
                                                            // has any welds, not when the activity flag is set.
                                                            // It also drives JointFaultOutput, clears
                                                            // bWeldActivityBetweenJOIN_NEXT, keeps
                                                            // iPreviousCompletedWeldIndex unchanged, and does
                                                            // not re-enable the torch.
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_NEXT)
                                                            {
                                                                GlobalVariables.sJoinStruct.iButtonCommand = bTemp;
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 2] << 8);
                                                                iJointIndex = 0;
                                                                if (iTempValue != 0xFFFE)
                                                                {
                                                                    bJointFound = false;
                                                                    for (i = 0; i < GlobalVariables.lJointList.Count; i++)
                                                                    {
                                                                        if (GlobalVariables.lJointList[i].usWeldNumber == GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex].usWeldNumber)
                                                                        {
                                                                            iJointIndex = i;
                                                                            bJointFound = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    // A joint with a weld count of zero is not finalised
                                                                    // or reported, but the next weld is still selected
                                                                    // below.
                                                                    if (bJointFound && GlobalVariables.lJointList[iJointIndex].uiWeldCount > 0)
                                                                    {
                                                                        GlobalVariables.lJointList[iJointIndex].FinalizeJoint(GlobalVariables.objWeldProcess, 1, GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                        BuildJointReport(GlobalVariables.lJointList[iJointIndex], GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                        GlobalVariables.objWeldProcess.JointFaultOutput(GlobalVariables.lJointList[iJointIndex]);
                                                                        GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.centerpoint;
                                                                        GlobalVariables.objFaultReporting.HandleTorchControl(3, iJointIndex, GlobalVariables.eTorchDisableStatus);
                                                                    }
                                                                    // Cleared whether or not a joint was finalised, so
                                                                    // activity is counted from this NEXT onward.
                                                                    GlobalVariables.bWeldActivityBetweenJOIN_NEXT = false;
                                                                    GlobalVariables.sJoinStruct.bJoinOn = false;
                                                                    GlobalVariables.sJoinStruct.iRequestedWeldNumber = (UInt16)iTempValue;
                                                                    GlobalVariables.objPartTracking.ExtractNextWeldInfoBasedOnWeldNumber(iTempValue);
                                                                    bWeldFileNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0].bWeldFileNumber;
                                                                    if (bWeldFileNumber >= 1 && bWeldFileNumber <= 98)
                                                                    {
                                                                        Program.dNet1.SendWeldFileNumber();
                                                                    }
                                                                    if (GlobalVariables.objPartTracking.bWeldNumberFound)
                                                                    {
                                                                        BuildButtonReport(bTemp, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // The end-of-sequence value finalises the last
                                                                    // joint, drives its fault output and reports 0xFFFE.
                                                                    // Like the RESYNCH version, it needs a non-empty
                                                                    // joint list.
                                                                    iJointIndex = GlobalVariables.lJointList.Count - 1;
                                                                    GlobalVariables.lJointList[iJointIndex].FinalizeJoint(GlobalVariables.objWeldProcess, 1, GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                    BuildJointReport(GlobalVariables.lJointList[iJointIndex], GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex);
                                                                    GlobalVariables.objWeldProcess.JointFaultOutput(GlobalVariables.lJointList[iJointIndex]);
                                                                    GlobalVariables.eTorchDisableStatus = GlobalVariables.TORCH_DISABLE_SOURCE.centerpoint;
                                                                    GlobalVariables.objFaultReporting.HandleTorchControl(3, iJointIndex, GlobalVariables.eTorchDisableStatus);
                                                                    GlobalVariables.sJoinStruct.iRequestedWeldNumber = (UInt16)iTempValue;
                                                                    GlobalVariables.objPartTracking.bWeldNumberFound = true;
                                                                    BuildButtonReport(bTemp, (UInt16)iTempValue);
                                                                }
                                                            }
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_JOIN)
                                                            {
                                                                // Join handling is delegated entirely to
                                                                // InstigateJoin with the command byte.
                                                                InstigateJoin(bTemp);
                                                            }
                                                            // Torch commands from the button report are honoured
                                                            // only for capability levels 1 to 254; 0 and 0xFF
                                                            // ignore them. The level is set by the
                                                            // SEND_CAPABILITY_KEY case below.
                                                            if (GlobalVariables.iCapabilityLevel >= 1 && GlobalVariables.iCapabilityLevel != 0xff)
                                                            {
                                                                if (bTemp == GlobalVariables.BUTTON_REPORT_TORCH_DISABLE_ID)
                                                                {
                                                                    //disable the torch on request
                                                                    GlobalVariables.bButtonReportRequestDisable = true;
                                                                    // Disable is recorded three ways: the button-report
                                                                    // flag, DisableTorch(1) and a workflow torch state
                                                                    // of 1. A report echoes the active weld number.
                                                                    GlobalVariables.objFaultReporting.DisableTorch(1);
                                                                    GlobalVariables.bWorkFlowDictatedTorchState = 1;
                                                                    BuildButtonReport(bTemp, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber);
                                                                }
                                                                if (bTemp == GlobalVariables.BUTTON_REPORT_TORCH_ENABLE_ID)
                                                                {
                                                                    //enable the torch on request
                                                                    GlobalVariables.bButtonReportRequestDisable = false;
                                                                    // Both disable reasons are cleared even if the
                                                                    // enable below is refused.
                                                                    GlobalVariables.bProcessSourcedDisable = false;
                                                                    // The torch is re-enabled only if
                                                                    // PLC_RTA_ButtonRpt_RequestTriggerEnable returns
                                                                    // true. Otherwise the torch stays as it was, with
                                                                    // only the two flags cleared.
                                                                    if (GeneralStatic.PLC_RTA_ButtonRpt_RequestTriggerEnable())
                                                                    {
                                                                        bTemp2 = 0x40;
                                                                        // ~0x40 is 0xBF, so the AND clears only bit 6 of the
                                                                        // minor state. For example, 0xC5 becomes 0x85.
                                                                        bTemp2 = (byte)~bTemp2;
                                                                        GlobalVariables.bTriggerDisableMinorState &= bTemp2;
                                                                        GlobalVariables.objFaultReporting.EnableTorch();
                                                                        GlobalVariables.bWorkFlowDictatedTorchState = 0;
                                                                    }
                                                                }
                                                            }
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_JOB_ID)
                                                            {
                                                                //job ID
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 2] << 8);
                                                                GlobalVariables.usJobID = (UInt16)iTempValue;
                                                                GlobalVariables.objActiveGeneralStuffTable.JobID = (UInt16)iTempValue;
                                                                GlobalVariables.objActiveGeneralTable.WriteGeneralTable();
                                                                Program.dNet1.SendJobID((UInt16)iTempValue);
                                                                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                                                            }
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_RTA_OUTPUT)
                                                            {
                                                                //RTA button report
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 2] << 8);
                                                                GlobalVariables.sRTAButtonRptStruct.ui16Address = (UInt16)iTempValue;
                                                                // The address picks a control bit and the value sets
                                                                // or clears it. Address 0 maps to bit 0x04 and
                                                                // address 1 to bit 0x08. For example, address 1 with
                                                                // value 7 turns 0x02 into 0x0A, and value 0 turns it
                                                                // back to 0x02.
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 3] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 4] << 8);
                                                                GlobalVariables.sRTAButtonRptStruct.ui16Value = (UInt16)iTempValue;
                                                                if (GlobalVariables.sRTAButtonRptStruct.ui16Address == 0)
                                                                {
                                                                    if (GlobalVariables.sRTAButtonRptStruct.ui16Value == 0)
                                                                    {
                                                                        bTemp1 = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                                                                        bTemp2 = 0x04;
                                                                        bTemp2 = (byte)~bTemp2;
                                                                        bTemp1 &= bTemp2;
                                                                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTemp1;
                                                                    }
                                                                    else
                                                                    {
                                                                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte1 | 0x04);
                                                                    }
                                                                }
                                                                else if (GlobalVariables.sRTAButtonRptStruct.ui16Address == 1)
                                                                {
                                                                    if (GlobalVariables.sRTAButtonRptStruct.ui16Value == 0)
                                                                    {
                                                                        bTemp1 = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                                                                        bTemp2 = 0x08;
                                                                        bTemp2 = (byte)~bTemp2;
                                                                        bTemp1 &= bTemp2;
                                                                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTemp1;
                                                                    }
                                                                    else
                                                                    {
                                                                        GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte1 | 0x08);
                                                                    }
                                                                }
                                                                // The RTA message is rebuilt and the report sent for
                                                                // any address, including addresses that change no
                                                                // bit.
                                                                Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                                                                BuildButtonReportRTAorPCODE(bTemp, GlobalVariables.sRTAButtonRptStruct);
                                                            }
                                                            if (bTemp == GlobalVariables.BUTTON_REPORT_PCODE_OUTPUT)
                                                            {
                                                                //PCODE button report
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 2] << 8);
                                                                // PCODE outputs only store the address and value and
                                                                // echo them in a report; no control byte changes.
                                                                GlobalVariables.sPCODEButtonRptStruct.ui16Address = (UInt16)iTempValue;
                                                                iTempValue = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 3] | (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 4] << 8);
                                                                GlobalVariables.sPCODEButtonRptStruct.ui16Value = (UInt16)iTempValue;
                                                                BuildButtonReportRTAorPCODE(bTemp, GlobalVariables.sPCODEButtonRptStruct);
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.PARTSTART_EVENT:
                                                            // Part-start events count only while no weld is in
                                                            // progress and when the part start source setting
                                                            // equals 2.
                                                            if (!GlobalVariables.objWeldProcess.bWeldState && GlobalVariables.objActivePartGeneralTable.bPartStartSelect == 2)
                                                            {
                                                                bTemp = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK];
                                                                // A data byte of 1 starts a part; any other value
                                                                // ends part tracking.
                                                                if (bTemp == 1)
                                                                {
                                                                    // With part-fault-required enabled, a pending part
                                                                    // error blocks the start until it clears.
                                                                    if ((GlobalVariables.objActivePartGeneralTable.bPartFaultRequiredEnable == 1) && (GlobalVariables.objPartTracking.iPartError != 0))
                                                                    {
                                                                        break;
                                                                    }
                                                                    bIDFound = false;                                                                                                         
                                                                    // The selected part ID must still be present in
                                                                    // lActivePartList; otherwise the start is dropped
                                                                    // without a reply.
                                                                    for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                                    {
                                                                        if (GlobalVariables.lActivePartList[i].usPartID == GlobalVariables.usSelectedPartID)
                                                                        {
                                                                            tmpIndex = i;
                                                                            bIDFound = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (!bIDFound)
                                                                    {
                                                                        break;
                                                                    }
                                                                    //copy selected part to current part
                                                                    GlobalVariables.usCurrentPartID = GlobalVariables.usSelectedPartID;
                                                                    // The current part becomes a copy of the selected
                                                                    // list entry. A part without welds gets the
                                                                    // temporary weld and schedule before tracking
                                                                    // starts, so tracking always has a weld to work
                                                                    // with.
                                                                    GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                                                                    //copy the temporary weld and weld schedule contents into the new part
                                                                    if (GlobalVariables.objCurrentPart.usNumberOfWelds == 0)
                                                                    {
                                                                        GeneralStatic.TemporaryWeldandSchedule();
                                                                    }
                                                                    GlobalVariables.objPartTracking.StartNewPart();
                                                                }
                                                                else
                                                                {
                                                                    GlobalVariables.objPartTracking.HandlePartTrackingEnd();
                                                                }
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.SELECTED_PART_EVENT:
                                                            // Changing the current part is refused while a weld
                                                            // is in progress.
                                                            if (!GlobalVariables.objWeldProcess.bWeldState)
                                                            {
                                                                iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                                tmpIndex = 0;
                                                                // 16-bit part ID, low byte first. An ID not in
                                                                // lActivePartList leaves the current part unchanged.
                                                                usTempValue = bMessageArray[iIndex++];
                                                                usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                                bIDFound = false;
                                                                for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                                {
                                                                    if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                    {
                                                                        bIDFound = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!bIDFound)
                                                                {
                                                                    break;
                                                                }
                                                                GlobalVariables.usCurrentPartID = usTempValue;
                                                                GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                                                                if (GlobalVariables.objCurrentPart.usNumberOfWelds == 0)
                                                                {
                                                                    GeneralStatic.TemporaryWeldandSchedule();
                                                                }
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.SELECTED_WELD_EVENT:
                                                            // Layout: a part flag at +0 and part ID at +1..+2, a
                                                            // weld flag at +3 and weld ID at +4..+5, a name flag
                                                            // at +6 and a 20-byte name at +7..+26. A flag value
                                                            // of 1 means the field that follows is used.
                                                            tmpIndex = 0;
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            bTemp = bMessageArray[iIndex++];
                                                            if (bTemp == 1)
                                                            {
                                                                // Bit 0x01 of the advanced settings must be set for
                                                                // the part selection to be taken.
                                                                if ((GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings & 0x01) != 0)
                                                                {
                                                                    usTempValue = bMessageArray[iIndex++];
                                                                    usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                                    bIDFound = false;
                                                                    for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                                    {
                                                                        if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                        {
                                                                            tmpIndex = i;
                                                                            bIDFound = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    //part was found
                                                                    if (bIDFound)
                                                                    {
                                                                        GlobalVariables.usSelectedPartID = usTempValue;
                                                                        //add for reset part count at selected part
                                                                        if (GlobalVariables.usSelectedPartID != GlobalVariables.usCurrentPartID)
                                                                        {
                                                                            // Selecting a part other than the current one resets
                                                                            // the part count only when auto reset is enabled
                                                                            // with selection 2.
                                                                            if ((GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberEnable == 1) && (GlobalVariables.objActivePartGeneralTable.bAutoResetPartNumberSelection == 2))
                                                                            {
                                                                                //reset the part count
                                                                                GlobalVariables.objTotalsSinceLastReset.fPartCount = 0;
                                                                            }
                                                                        }
                                                                        //else do nothing
                                                                    }
                                                                    //else do nothing
                                                                }
                                                                else
                                                                {
                                                                    // The two increments skip an unused part ID so
                                                                    // iIndex lands on the weld flag at +3.
                                                                    iIndex++;
                                                                    iIndex++;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                iIndex++;
                                                                iIndex++;
                                                            }
                                                            bTemp = bMessageArray[iIndex++];
                                                            if (bTemp == 1)
                                                            {
                                                                usTempValue = bMessageArray[iIndex++];
                                                                usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                                bIDFound = false;
                                                                iWeldIndex = 0;
                                                                // The weld ID is looked up in the current part's
                                                                // welds, not in the part just selected. An unknown
                                                                // ID leaves usActiveWeldIndex unchanged.
                                                                for (i = 0; i < GlobalVariables.objCurrentPart.lWeldList.Count; i++)
                                                                {
                                                                    if (GlobalVariables.objCurrentPart.lWeldList[i].usWeldID == usTempValue)
                                                                    {
                                                                        iWeldIndex = i;
                                                                        bIDFound = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (bIDFound)
                                                                {
                                                                    GlobalVariables.usActiveWeldIndex = (UInt16)iWeldIndex;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                iIndex++;
                                                                iIndex++;
                                                            }
                                                            // The name flag is read at the fixed offset +6,
                                                            // independent of iIndex.
                                                            bTemp = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 6];
                                                            if (bTemp == 1)
                                                            {
                                                                iIndex = ARCLIENT_CMIID.DATA_BLOCK + 7;
                                                                // Bit 0x20 of the advanced settings blocks the name
                                                                // change when set.
                                                                if ((GlobalVariables.objActivePartGeneralTable.bAdvancedPartTrackingSettings & 0x20) == 0)
                                                                {
                                                                    // Remove(0, 20) needs at least 20 characters already
                                                                    // present, and the indexer writes need at least 20
                                                                    // after the Append. Each name byte becomes one
                                                                    // character.
                                                                    GlobalVariables.sActivePartName.Remove(0, 20);
                                                                    GlobalVariables.sActivePartName.Append(GlobalVariables.emptystring);
                                                                    for (i = 0; i < 20; i++)
                                                                    {
                                                                        GlobalVariables.sActivePartName[i] = (char)bMessageArray[iIndex++];
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.UPLOAD_WELD_IGNORE_MODE:
                                                            // A nonzero data byte turns ignore mode on and zero
                                                            // turns it off. The active weld's number goes into
                                                            // the button report.
                                                            GlobalVariables.objWeldProcess.bIgnoreWeld = (bMessageArray[ARCLIENT_CMIID.DATA_BLOCK] == 0) ? false : true;

                                                            if (GlobalVariables.objWeldProcess.bIgnoreWeld)
                                                            {
                                                                BuildButtonReport(GlobalVariables.BUTTON_REPORT_IGNORE_ON, (GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber));
                                                                // Ignore mode is mirrored in bit 0x20 of control
                                                                // byte 1. The RTA message is rebuilt after either
                                                                // branch so the bit reaches the output.
                                                                GlobalVariables.sRTAtEIPStruct.bControlByte1 = (byte)(GlobalVariables.sRTAtEIPStruct.bControlByte1 | 0x20);
                                                                
                                                            }
                                                            else
                                                            {
                                                                BuildButtonReport(GlobalVariables.BUTTON_REPORT_IGNORE_OFF, (GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber));
                                                                bTemp1 = GlobalVariables.sRTAtEIPStruct.bControlByte1;
                                                                bTemp2 = 0x20;
                                                                // ~0x20 is 0xDF, so only the ignore bit is cleared.
                                                                // For example, 0x2C becomes 0x0C.
                                                                bTemp2 = (byte)~bTemp2;
                                                                bTemp1 &= bTemp2;
                                                                GlobalVariables.sRTAtEIPStruct.bControlByte1 = bTemp1;
                                                                
                                                            }
                                                            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();
                                                            break;

                                                        case ARCLIENT_CMIID.SIMWELD_SET_CONFIG_EVENT:
                                                            // Receiving this config switches the simulator on.
                                                            // The working rate starts equal to the reported
                                                            // rate.
                                                            GlobalVariables.bGlobalENABLE_SIMULATOR = true;                                                            
                                                            GlobalVariables.bSensorReportRate = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK];
                                                            GlobalVariables.bSensorRptWorkingRate = GlobalVariables.bSensorReportRate;
                                                            GlobalVariables.bSensorReportMode = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + 1];
                                                            // Simulated weld length is the rate times 1000, cut
                                                            // to 16 bits. A rate of 5 gives 5000, while a rate
                                                            // of 66 gives 66000, which wraps to 464.
                                                            GlobalVariables.uiSimulatedWeldLength = (UInt16)(GlobalVariables.bSensorRptWorkingRate * 1000);
                                                            break;
                                                        case ARCLIENT_CMIID.WELD_CONFIG_REDUCED_DOWN:
                                                            // Same layout and part/weld lookup as the full weld
                                                            // download: a stepped-over byte, then part ID, then
                                                            // weld ID.
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            bTemp = bMessageArray[iIndex++];
                                                            usTempValue = bMessageArray[iIndex++];
                                                            usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                            usTempValue2 = bMessageArray[iIndex++];
                                                            usTempValue2 = (UInt16)(usTempValue2 | (bMessageArray[iIndex++] << 8));
                                                            bIDFound = false;
                                                            iListIndex = 0;
                                                            for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                            {
                                                                if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                {
                                                                    iListIndex = i;
                                                                    bIDFound = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (!bIDFound)
                                                            {
                                                                break;
                                                            }
                                                            //we found the part so now look for the weld
                                                            bIDFound = false;
                                                            iWeldIndex = 0;
                                                            for (i = 0; i < GlobalVariables.lActivePartList[iListIndex].lWeldList.Count; i++)
                                                            {
                                                                if (GlobalVariables.lActivePartList[iListIndex].lWeldList[i].usWeldID == usTempValue2)
                                                                {
                                                                    iWeldIndex = i;
                                                                    bIDFound = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (!bIDFound)
                                                            {
                                                                //add a new one
                                                                objNewWeld.sWeldName.Append(GlobalVariables.emptystring);
                                                                objNewWeld.usWeldID = usTempValue2;
                                                                objNewWeld.usWeldNumber = usTempValue2;
                                                                //add it
                                                                GlobalVariables.lActivePartList[iListIndex].lWeldList.Add(objNewWeld);
                                                                //find the index
                                                                iWeldIndex = GlobalVariables.lActivePartList[iListIndex].lWeldList.Count - 1;                                                                
                                                                // Here the new schedule is initialised to defaults
                                                                // before it is attached, because the reduced
                                                                // download may not fill every schedule field.
                                                                objNewWeldSchedule.InitToDefaults();
                                                                GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex].lScheduleList.Add(objNewWeldSchedule);
                                                            }
                                                            // The reduced handler fills the weld, and then the
                                                            // weld and its first schedule are saved exactly as
                                                            // for the full download.
                                                            HandleWeldConfigReducedDownload(iListIndex, iWeldIndex);
                                                            GlobalVariables.objDLWeldTable.WriteWeldConfigDownloadToDatabase((GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex]), usTempValue);
                                                            GlobalVariables.objDLWeldScheduleTable.WriteWeldScheduleDownloadToDatabase(GlobalVariables.lActivePartList[iListIndex].lWeldList[iWeldIndex].lScheduleList[0], usTempValue, usTempValue2);
                                                            break;
                                                        case ARCLIENT_CMIID.PART_TRACKING_UP:
                                                            HandlePartTrackingGeneralUpload();
                                                            break;
                                                        case ARCLIENT_CMIID.ACTIVE_PART_CONFIG_UP:
                                                            // Active and selected part config requests share one
                                                            // handler.
                                                            HandlePartConfigRequest();
                                                            break;
                                                        case ARCLIENT_CMIID.SELECTED_PART_CONFIG_UP:
                                                            HandlePartConfigRequest();
                                                            break;
                                                        case ARCLIENT_CMIID.WELD_CONFIG_REQUEST:
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            //get part ID 
                                                            usTempValue = bMessageArray[iIndex++];
                                                            usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                            //get weld id
                                                            usTempValue2 = bMessageArray[iIndex++];
                                                            usTempValue2 = (UInt16)(usTempValue2 | (bMessageArray[iIndex++] << 8));
                                                            //convert to indexes; nothing is sent for an unknown part or weld
                                                            iListIndex = GlobalVariables.lActivePartList.FindIndex(p => p.usPartID == usTempValue);
                                                            iWeldIndex = iListIndex < 0 ? -1 : GlobalVariables.lActivePartList[iListIndex].lWeldList.FindIndex(w => w.usWeldID == usTempValue2);
                                                            if (iWeldIndex >= 0)
                                                            {
                                                                BuildWeldConfigUpload((UInt16)iListIndex, (UInt16)iWeldIndex);
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.GENERAL_CONFIG_UP:
                                                            BuildGeneralConfigUpload();
                                                            break;
                                                        case ARCLIENT_CMIID.WLDCLASS_CONFIG_DOWN:
                                                            //there is no general config for weldclass, only weclass z table info.
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            // The weld-class ID must be 1 to 98; for a byte, <=
                                                            // 0 means exactly 0. An out-of-range ID drops the
                                                            // message.
                                                            bTemp2 = bMessageArray[iIndex++];
                                                            if (bTemp2 <= 0 || bTemp2 > 98)
                                                            {
                                                                break;
                                                            }

                                                            // An existing class with the same ID is removed
                                                            // first, so the list keeps one entry per ID and the
                                                            // replacement goes to the end.
                                                            for (i = 0; i < GlobalVariables.lActiveWeldClassList.Count; i++)
                                                            {//we found the ID, therefore override existing entry
                                                                if (GlobalVariables.lActiveWeldClassList[i].bWeldClassID == bTemp2)
                                                                {
                                                                    WeldClass objReplacedWeldClass = GlobalVariables.lActiveWeldClassList[i];
                                                                    GlobalVariables.lActiveWeldClassList.Remove(objReplacedWeldClass);
                                                                    break;
                                                                }
                                                            }

                                                            //add a new weld class entry, so make a simple weldClass file
                                                            WeldClass tempWC = new WeldClass();
                                                            tempWC.bWeldClassID = bTemp2;
                                                            tempWC.sWeldClassLabel.Append(GlobalVariables.emptystring_weldclass);
                                                            GlobalVariables.lActiveWeldClassList.Add(tempWC);
                                                            // The new entry's list index, cast to byte, is
                                                            // passed to the handler and to the database write.
                                                            bTemp3 = (byte)(GlobalVariables.lActiveWeldClassList.Count - 1);
                                                            HandleWeldClassDownload(bTemp3);
                                                            GlobalVariables.objActiveWeldClassTable.WriteWeldClassDownloadToDatabase((GlobalVariables.lActiveWeldClassList[bTemp3]), bTemp2);
                                                            break;
                                                        case ARCLIENT_CMIID.SET_TIME_EVENT:
                                                            // Layout: day, month, two-digit year, seconds,
                                                            // minutes, hour, then one more byte. That last byte
                                                            // is passed with the hour to ConvertToMilitaryHour.
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            //get the day
                                                            usTemp1 = bMessageArray[iIndex++];
                                                            //get the month              
                                                            usTemp2 = bMessageArray[iIndex++];
                                                            //get they year
                                                            usTemp3 = (UInt16)(bMessageArray[iIndex++] + 2000);
                                                            //get the seconds
                                                            usTemp6 = bMessageArray[iIndex++];
                                                            //get the minutes
                                                            usTemp5 = bMessageArray[iIndex++];
                                                            //get the hour
                                                            usTemp4 = bMessageArray[iIndex++];
                                                            usTemp4 = GeneralStatic.ConvertToMilitaryHour(bMessageArray[iIndex], usTemp4);
                                                            // SetTimeFromARClient takes the month before the
                                                            // day, the reverse of the order they arrive in.
                                                            GlobalVariables.dtDateTime.SetTimeFromARClient(usTemp2, usTemp1, usTemp3, usTemp4, usTemp5, usTemp6);

                                                           
                                                            //simulation
                                                            GlobalVariables.uiSimulatedWeldLength += 500;
                                                            // Each time message adds 500 to the simulated
                                                            // length, and any value above 5000 restarts at 500.
                                                            // From 4500 it becomes 5000 and stays; from 4800 it
                                                            // becomes 5300 and is reset to 500.
                                                            if (GlobalVariables.uiSimulatedWeldLength > 5000)
                                                            {
                                                                GlobalVariables.uiSimulatedWeldLength = 500;
                                                            }
                                                            DebugClass objDebug1 = new DebugClass();
                                                            iIndex = 0;
                                                            // Debug frame of type 0x04 carrying the simulated
                                                            // length as four bytes, least significant first.
                                                            objDebug1.iDebugArray[iIndex++] = 0x04;
                                                            objDebug1.iDebugArray[iIndex++] = (byte)(GlobalVariables.uiSimulatedWeldLength);
                                                            objDebug1.iDebugArray[iIndex++] = (byte)((GlobalVariables.uiSimulatedWeldLength >> 8));
                                                            objDebug1.iDebugArray[iIndex++] = (byte)((GlobalVariables.uiSimulatedWeldLength >> 16));
                                                            objDebug1.iDebugArray[iIndex++] = (byte)((GlobalVariables.uiSimulatedWeldLength >> 24));
                                                            objDebug1.iDebugMsgLength = iIndex;
                                                            
                                                            Program.objARClientMessageHandler.BuildDebugMessage(objDebug1);
                                                            break;
                                                        case ARCLIENT_CMIID.PART_LIST_REQUEST:
                                                            BuildListOfPartIDs();
                                                            break;
                                                        case ARCLIENT_CMIID.PART_DELETE:
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            // The first two payload bytes are not part IDs, so
                                                            // the rest is read as 16-bit IDs. For example, a
                                                            // payload length of 8 leaves 6 bytes and deletes up
                                                            // to 3 parts.
                                                            iMessageLength -= 2; //account for the lead 2 bytes in all uploads
                                                            for (sTemp1 = 0; sTemp1 < (iMessageLength / 2); sTemp1++)
                                                            {
                                                                usTempValue = bMessageArray[iIndex++];
                                                                usTempValue = (UInt16)(usTempValue | (bMessageArray[iIndex++] << 8));
                                                                bIDFound = false;
                                                                for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
                                                                {
                                                                    if (GlobalVariables.lActivePartList[i].usPartID == usTempValue)
                                                                    {
                                                                        bIDFound = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (bIDFound)
                                                                {
                                                                    // i still points at the matching entry because the
                                                                    // search loop ended with break. IDs that are not
                                                                    // found are skipped without a reply.
                                                                    objReplacedPart = GlobalVariables.lActivePartList[i];
                                                                    GlobalVariables.lActivePartList.Remove(objReplacedPart);
                                                                    GlobalVariables.objDLPartTable.DeleteSpecificPartFromTblPart(usTempValue);
                                                                }
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.PART_DELETE_ALL:
                                                            bTemp = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK];
                                                            //no deleting allowed for REEL TO REEL (manual mode)
                                                            if (bTemp == 2 && GlobalVariables.objActiveGeneralTable.bOperationalMode != 1)
                                                            {
                                                                GlobalVariables.lActivePartList.Clear();
                                                                GlobalVariables.objDLPartTable.DeleteAllFromTblPart();
                                                            }
                                                            break;
                                                        case ARCLIENT_CMIID.CLEAR_ALARM:
                                                            // The reset source is set to 1 before the global
                                                            // reset runs.
                                                            GlobalVariables.bResetAlarmSource = 1;
                                                            GlobalVariables.objFaultReporting.GlobalResetAlarm();
                                                            break;
                                                        case ARCLIENT_CMIID.SEND_CAPABILITY_KEY:
                                                            for (i = 0; i < GlobalVariables.CAPABILITY_KEY_LENGTH; i++ )
                                                            {
                                                                // The key is copied character by character. The
                                                                // capability level is then derived from the
                                                                // power-supply serial number and this key, and it
                                                                // gates the torch commands handled in the button
                                                                // report above.
                                                                GlobalVariables.bCapabilityKey[i] = (char)bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + i];
                                                            }
                                                            GlobalVariables.iCapabilityLevel = Program.SecureCodeLevel(GlobalVariables.bPowerSupplySerialNumber, GlobalVariables.bCapabilityKey);
                                                            Program.dNet1.SetCapabilityKey();
                                                            break;
                                                        case ARCLIENT_CMIID.SEND_DEVICE_NAME:
                                                            // 20 bytes become the node name, one character each,
                                                            // and the general table is updated with the new
                                                            // device name.
                                                            for (i = 0; i < 20; i++)
                                                            {
                                                                GlobalVariables.objActiveGeneralTable.sNodeName[i] = (char)bMessageArray[ARCLIENT_CMIID.DATA_BLOCK + i];
                                                            }
                                                            GlobalVariables.objActiveGeneralTable.UpdateGeneralTableDeviceName();
                                                            break;

                                                        case ARCLIENT_CMIID.CONFIDENCE_REQUEST:
                                                            // Two consecutive data bytes are stored: the
                                                            // confidence value and its result.
                                                            GlobalVariables.bWeldConfidence = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK];
                                                            GlobalVariables.bWeldConfidenceResult = bMessageArray[ARCLIENT_CMIID.DATA_BLOCK+1];
                                                            break;
                                                        case ARCLIENT_CMIID.LOGINOUT:
                                                            HandleUserLoginEvent();
                                                            break;
                                                        case ARCLIENT_CMIID.REPORT_CP_VERSION:
                                                            // Three single-byte version fields follow, then a
                                                            // 16-bit minor revision low byte first. For example,
                                                            // 0x34 0x12 gives 0x1234.
                                                            iIndex = ARCLIENT_CMIID.DATA_BLOCK;
                                                            GlobalVariables.sCPReceivedVersionStruct.bVersionMajor = bMessageArray[iIndex++];
                                                            GlobalVariables.sCPReceivedVersionStruct.bVersionMinor = bMessageArray[iIndex++];
                                                            GlobalVariables.sCPReceivedVersionStruct.bRevisionMajor = bMessageArray[iIndex++];
                                                            bTemp = bMessageArray[iIndex++];
                                                            GlobalVariables.sCPReceivedVersionStruct.uiRevisionMinor = (ushort)(bTemp | (bMessageArray[iIndex++] << 8));
                                                            break;
                                                        // A CMIID type with no case here is still consumed,
                                                        // because the read index is committed after the
                                                        // switch.
                                                        default:
                                                            break;
                                                    }

                                                    //adjust read index
                                                    GlobalVariables.bEthernetReceiveBuffer.CurrentReadIndex = iLocalTempEthernetIndex;
                                                }
                                                else
                                                {
                                                    //checksum didn't pass, resynch
                                                    GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //in case the message length happens to be > 512
                                            GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                        }
                                    }
                                    else
                                    {
                                        //in case the message identifier is not valid
                                        GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                    }
                                }
                                else
                                {
                                    //if there are not at least 9 bytes, nothing we can do
                                    GlobalVariables.bEthernetReceiveBuffer.ReSynch();
                                }
                                // After any branch, the method returns. It handles at most one
                                // message per call, and a message that is not complete yet leaves
                                // the read index unchanged.
                                break;
                        }
                    }
                }
                else
                {
                    //in case this wasn't a opcode byte
                    //is this the correct synchro byte?
                    GlobalVariables.bEthernetReceiveBuffer.ReSynch();

                }
            }
            
        }

    }
}
