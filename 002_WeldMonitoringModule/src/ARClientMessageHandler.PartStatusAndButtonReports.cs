/*
 * Builds outgoing frames in the shared GlobalVariables.bEthernetSendBuffer and handles an incoming
 * join request held in bMessageArray. Each builder writes the bytes 0xAA 0xF0 0x00, a two-byte
 * body size with the low byte first, a body that starts with the product ID and a message number,
 * then one checksum byte and the 0x55 footer. The checksum comes from Checksum, which is given the
 * write index saved before the header and the body size. ChecksumFooter checks the same trailing
 * checksum and footer on the incoming bytes. InstigateJoin looks up the requested weld and, when
 * it is found, queues a Button Report through BuildButtonReport.
 */
using System;
using System.Collections.Generic;

namespace WeldMonitoringModule
{
    internal partial class ARClientMessageHandler
    {
        /// <summary>
        /// Handles a join request in bMessageArray. It records bTemp as the button command, looks
        /// up the requested weld through part tracking, and on a match enables the torch, clears
        /// earlier weld and RTA results and queues a Button Report carrying bTemp and the matched
        /// weld's number. On no match bJoinOn ends false and nothing is queued.
        /// </summary>
        private void InstigateJoin(byte bTemp)
        {
            GlobalVariables.sJoinStruct.iButtonCommand = bTemp;
            // bJoinOn is set before the lookup and cleared again below if no matching weld is
            // found.
            GlobalVariables.sJoinStruct.bJoinOn = true;
            // The weld number takes two bytes, low byte first: 0x2C at index 8 and 0x01 at index 9
            // give 0x012C, which is 300. In the layout ChecksumFooter checks, the body starts at
            // index 5, so these are the fourth and fifth body bytes.
            int iWeldNumber = bMessageArray[8] + (bMessageArray[9] << 8);
            GlobalVariables.sJoinStruct.iRequestedWeldNumber = (ushort)iWeldNumber;  // need this because of a SDAccessSimulation requirement.  External job associated with a bar code just before weld scanning is done.  It isn't the weld that they job equates to.
            // The lines below read usActiveWeldIndex and objPartTracking.bWeldNumberFound after
            // this lookup, so it has to come first.
            GlobalVariables.objPartTracking.ExtractNextWeldInfoBasedOnWeldNumber(iWeldNumber); // this takes the ARC Client message Weld number to the Module Welds (GlobalVariables.usActiveWeldIndex)
            
            // Only the first schedule of the active weld is read. This read and the send below run
            // before the found check and regardless of its result, so they use whatever weld
            // usActiveWeldIndex points at even when no match was found.
            byte bIsWeldFileNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0].bWeldFileNumber;
            // Weld file numbers 1 to 98 inclusive trigger the send. The values 0 and 99 to 255
            // skip it.
            if ((bIsWeldFileNumber >= 1) && (bIsWeldFileNumber <= 98))
            {
                // No argument is passed, so the weld file number checked above is not handed to
                // this call.
                Program.dNet1.SendWeldFileNumber();
            }
            // On success the torch is enabled and the weld result and RTA join output are cleared
            // before the Button Report is built.
            if (GlobalVariables.objPartTracking.bWeldNumberFound == true)
            {
                GlobalVariables.objFaultReporting.EnableTorch();
                Program.dNet1.ClearWeldResult();
                Program.objRTA460MessageHandler.RTA_ClearRTAOututForJoin();
                // The reported weld number comes from the weld at usActiveWeldIndex after the
                // lookup, not directly from iWeldNumber.
                BuildButtonReport(bTemp, GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldNumber); //Weld Number
            }
            else
            {
                // The button command and requested weld number written above stay in place. Only
                // the join flag is undone.
                GlobalVariables.sJoinStruct.bJoinOn = false;
            }
        }

        /// <summary>
        /// Checks the checksum and footer of the frame in bMessageArray for a body of
        /// iMessageBodyLength bytes. The sum covers indices 1 to 4 plus the body at indices 5 to 4
        /// + length, and index 0 is left out. The low 8 bits of the sum must equal the byte after
        /// the body, and the next byte must be 0x55. Example: with length 2, indices 1 to 6 are
        /// summed, the checksum is read at index 7 and the footer at index 8.
        /// </summary>
        private bool ChecksumFooter(int iMessageBodyLength)
        {
            int i;

            int iChecksum = 0;
            int iPointer = 1;
            // Starting the pointer at 1 keeps the first byte of the frame out of the sum.
            iChecksum = bMessageArray[iPointer++];
            iChecksum += bMessageArray[iPointer++];
            iChecksum += bMessageArray[iPointer++];
            iChecksum += bMessageArray[iPointer++];
            // The running sum is an int, so it does not wrap while adding. Only the final mask
            // keeps the low byte: bytes that sum to 0x1A3 must be followed by 0xA3.
            for (i = 0; i < iMessageBodyLength; i++)
            {
                iChecksum += bMessageArray[iPointer++];
            }

            // verify checksum and footer
            if((iChecksum & 0x00ff) == bMessageArray[iPointer++])
            {
                // The footer is checked only after the checksum has matched. A mismatch in either
                // one returns false.
                if(0x55 == bMessageArray[iPointer++])
                {
                    return true;
                }
            }
            return false;
        }
        

        //*********************************************************************************************
        //
        // compose Part Report message and send
        //
        //*********************************************************************************************
        public void BuildPartReport(byte bType, PartTracking objPT)
        {
            // Writes a Part Report frame of 88 bytes: 5 header bytes, an 81-byte body, the
            // checksum and the footer. A bType of 0 sends only the part ID and part count, padded
            // with zeros. Any other value sends the weld totals from objPT. The part ID, part
            // count, part name and bar code come from global state, not from objPT.
            int iStartIndex;
            byte bWriteByte;
            ushort usWriteUshort;

            System.DateTime TempClock = System.DateTime.Now; // DateTime.Now does not get milliseconds
            // The timestamp bytes below are read from dtDateTime's LastCorrectValueOf fields after
            // this call, not from TempClock.
            GlobalVariables.dtDateTime.CheckSystemTime(TempClock);

            // Unlike the other builders here, this one writes nothing unless the Ethernet status
            // is connected_complete. The clock check above still runs either way.
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
            // The write index is saved before the first header byte so that Checksum is told where
            // this frame starts.
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // header
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 81 = 9 bytes of IDs, timestamp and type, plus 30 bytes from either bType branch,
            // plus a 20-byte name and a 20-byte bar code, plus a 2-byte error code. Both branches
            // must stay at exactly 30 bytes, or this size and the checksum range no longer match
            // what is written.
            int iPartReportSize = 81;
            // The size goes out low byte first, so 81 is sent as 0x51 then 0x00.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iPartReportSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iPartReportSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module Id
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_PartReportID; // Part Report (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Date fields go out as month, day, year, and time fields as second, minute, hour. The
            // other timestamped reports here use the same order.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMonth); // Month
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfDay; // Day
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The year is sent as an offset from 2000, so 2024 goes out as 24.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // Year
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfSecond; // Second
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMinute; // Minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfHour; // Hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = bType; // Weld Type
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // This branch writes part ID (2) + part count (2) + 26 zero bytes = 30, the same
            // length as the other branch.
            if (bType == 0) // Equals part system doesn't know.
            {
                usWriteUshort = GlobalVariables.objCurrentPart.usPartID;    // PT Part Id
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The cast drops the fraction of the float count, so 12.9 is sent as 12.
                usWriteUshort = (ushort)GlobalVariables.objTotalsSinceLastReset.fPartCount;    // Part count, from WWMS HMI
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                for (int Location = 0; Location < 26; Location++)
                {
                    GlobalVariables.bEthernetSendBuffer.Value = 0;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }
            }
            else //This is not a 'part system doesn't know'  type of weld
            {
                // This branch writes seven 2-byte values (part ID, part count, weld count,
                // remaining, extra, ignored and false arcs, 14 bytes) and four 4-byte floats (16
                // bytes), 30 bytes in total.
                usWriteUshort = GlobalVariables.objCurrentPart.usPartID;    // PT Part Id
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                usWriteUshort = (ushort)GlobalVariables.objTotalsSinceLastReset.fPartCount;    // Part count, from WWMS HMI
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The weld count is objPT's number of valid tracked welds, low byte first.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objPT.usNumberOfValidPartTrackingWelds; //Weld Count
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objPT.usNumberOfValidPartTrackingWelds >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // In operational mode 4 the remaining-welds field is sent as zero instead of being
                // computed.
                if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 4)
                {
                    GlobalVariables.bEthernetSendBuffer.Value = 0;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                    GlobalVariables.bEthernetSendBuffer.Value = 0;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }
                else
                {
                    // The subtraction is done in int and then cast. Example: 12 expected and 9
                    // valid gives 3, sent as 0x03 0x00.
                    usWriteUshort = (ushort)(objPT.usWorkingNumberOfWeldsExpected - objPT.usNumberOfValidPartTrackingWelds); // Remaining Welds
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }

                usWriteUshort = objPT.usNumberOfExtraWelds; // Extra Welds
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                usWriteUshort = objPT.usNumberOfIgnoredWelds; // Ignored Welds
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                usWriteUshort = objPT.usNumberOfFalseArcStarts; // False Arcs
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Each float goes out as four bytes read back through the uDummy overlay, in
                // bDummy0 to bDummy3 order. uDummy is a global that all four floats reuse, so
                // afterwards it holds only the gas value.
                GlobalVariables.uDummy.fDummy = objPT.fClampTimeNow;  // Elapsed Clamp Time
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objPT.fTotalArcTime; // Elapsed Arc Time
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objPT.fTotalWire; // Wire Usage
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objPT.fTotalGas; // Gas Usage
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Both 20-character fields are sent at fixed width, one byte per character, keeping
            // only the low 8 bits. sActivePartName and sPartBarCode must each hold at least 20
            // characters, or the indexing throws.
            for (int iCharPosition = 0; iCharPosition < 20; iCharPosition++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.sActivePartName[iCharPosition]; // TS Part Name (aka FullPathName)
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }
            for (int iCharPosition = 0; iCharPosition < 20; iCharPosition++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.objCurrentPart.sPartBarCode[iCharPosition];
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // The error code is cut to 16 bits and sent low byte first.
            usWriteUshort = (ushort)objPT.iPartError;  // Part Error Code
            GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iPartReportSize);
            // Checksum gets the frame start and the body size. Its result is cut to one byte and
            // written straight after the body.
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            // Every frame here ends with 0x55, the same footer ChecksumFooter requires on incoming
            // frames.
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

        }

        //*********************************************************************************************
        //
        // compose list of part ids and send
        //
        //*********************************************************************************************
        public void BuildListOfPartIDs()
        {
            // Writes a frame with the ID of every entry in lActivePartList, two bytes each and low
            // byte first. No connection-status check is made here. Example: three active parts
            // give a body size of 8 and a 15-byte frame. An empty list still sends a 2-byte body
            // with just the module and message IDs.
            int iLoopCount;
            int iStartIndex;
            byte bWriteByte;

            // header
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // The header bytes match those of every other builder in this file.
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // message size
            int iMessageSize = (GlobalVariables.lActivePartList.Count * 2) + 2; // 1 byte for module number, 1 for message number + # of active parts
            // The loop below reads Count again, so the size matches the bytes written only if the
            // list does not change in between.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iMessageSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module Id
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_ReportListOfPartsID; // List of Part IDs (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Parts are sent in list order.
            for (iLoopCount = 0; iLoopCount < GlobalVariables.lActivePartList.Count; iLoopCount++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.lActivePartList[iLoopCount].usPartID; // lower byte part ID not swapped
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.lActivePartList[iLoopCount].usPartID >> 8); // upper byte part ID
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iMessageSize);
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        //*********************************************************************************************
        //
        // compose Status Message message and send
        //
        //*********************************************************************************************
        public void BuildStatusReportGeneralMessage()
        {
            // Writes a General Status frame of 23 bytes with a 16-byte body: the module and
            // message IDs, six timestamp bytes, then four coordinates of two characters each.
            int iStartIndex;
            byte bWriteByte;
            string sString;

            System.DateTime TempClock = System.DateTime.Now; // DateTime.Now does not get milliseconds
            GlobalVariables.dtDateTime.CheckSystemTime(TempClock);

            // header
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 16 = 2 ID bytes + 6 timestamp bytes + 4 coordinates × 2 characters.
            int iMessageSize = 16;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iMessageSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module ID
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_StatusGeneralRptID; // StatusReportGeneral (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // These are the same six timestamp bytes, in the same order, as in the Part Report.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMonth; // Month
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfDay; // Day
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // Year
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfSecond; // Second
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMinute; // Minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfHour); // Hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // grab the first 2 digits
            ushort usWorkCoords = 4;
            // ToString("00") pads to at least two digits, so 4 becomes "04" and the bytes 0x30 and
            // 0x34 are sent, tens digit first. The values 4, 15, 3 and 4 are constants here and
            // are not read from any state.
            sString = usWorkCoords.ToString("00");
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[0]; // T section coordinate character
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[1]; // most significant digit of T section coordinate
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // 15 formats as "15" and is sent as 0x31 then 0x35.
            usWorkCoords = 15;
            sString = usWorkCoords.ToString("00");
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[0]; // V latch section coordinate character
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[1]; // most significant digit of V latch section coordinate
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            usWorkCoords = 3;
            sString = usWorkCoords.ToString("00");
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[0]; // X feed section coordinate character
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[1]; // most significant digit of X feed section coordinate
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            usWorkCoords = 4;
            sString = usWorkCoords.ToString("00");
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[0]; // Y torch section coordinate character
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sString[1]; // most significant digit of Y torch section coordinate
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iMessageSize);
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }


        //*********************************************************************************************
        //
        // compose StatusReportSpecific message and send
        //
        //*********************************************************************************************
        public void BuildStatusReportSpecificMessage()
        {                                                                                           
            // Writes a Specific Status frame with a 72-byte body: timestamp, state bytes, totals,
            // the current part's ID and name, the working weld number and weld string, the
            // capability level and the power supply serial number. SystemMode, MachineState,
            // JobState, PartMode and ProhibitStates are always sent as 1 here.
            int iStartIndex;
            byte bWriteByte;
            ushort usWriteUshort;

            System.DateTime TempClock = System.DateTime.Now; // DateTime.Now does not get milliseconds
            GlobalVariables.dtDateTime.CheckSystemTime(TempClock);

            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // header
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 72 = 63 bytes up to and including CapabilityLevel, plus
            // POWER_SUPPLY_SERIAL_NUMBER_LENGTH serial bytes. It matches only when that length is
            // 9, so the two values must change together.
            int iMessageSize = 72;  // 72 bytes now minus 2 checksum plus lead AA F0; // 568 bits
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iMessageSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module ID
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_StatusSpecificRptID; // StatusReportSpecific (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMonth; // Month
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfDay; // Day
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // Year
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfSecond; // Second
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMinute; // Minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfHour); // Hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = 1; // SystemMode (B1)
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Bit 0 is always set and the torch state is shifted into bit 1 and up. A torch state
            // of 1 gives 0x03 and a state of 0 gives 0x01.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(1 | (GlobalVariables.bWorkFlowDictatedTorchState << 1)); // SystemStates
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 1; // MachineState
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 1; // JobState
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Both totals are floats with the fraction dropped, so 7.6 parts is sent as 7.
            usWriteUshort = (ushort)GlobalVariables.objTotalsSinceLastReset.fPartCount; // PartCount
            GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            usWriteUshort = (ushort)GlobalVariables.objTotalsSinceLastReset.fWeldCount; // WeldCount
            GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The job number is the current part's ID, the same value the Part Report sends as its
            // part ID.
            usWriteUshort = GlobalVariables.objCurrentPart.usPartID; // JobNumber
            GlobalVariables.bEthernetSendBuffer.Value = (byte)usWriteUshort;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usWriteUshort >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // sPartName and sWeldString are each sent as 20 fixed bytes and
            // bPowerSupplySerialNumber as the serial length. Each must be at least that long.
            for (int iCharPosition = 0; iCharPosition < 20; iCharPosition++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.objCurrentPart.sPartName[iCharPosition]; // JobName
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Only the low 16 bits of iWorkingWeldNumber are sent, low byte first.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.iWorkingWeldNumber; // NextWeldNumber
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.iWorkingWeldNumber >> 8); // NextWeldNumber
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            for (int iCharPosition = 0; iCharPosition < 20; iCharPosition++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.objWeldProcess.sWeldString[iCharPosition]; // CurrentWeldIDString
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            GlobalVariables.bEthernetSendBuffer.Value = 1; // PartMode
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 1; // ProhibitStates 
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Only the low 8 bits of the capability level fit in this byte.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.iCapabilityLevel; // CapabilityLevel
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            for (int iCharPosition = 0; iCharPosition < GlobalVariables.POWER_SUPPLY_SERIAL_NUMBER_LENGTH; iCharPosition++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.bPowerSupplySerialNumber[iCharPosition]; // HandlerName
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iMessageSize);
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }


        //*********************************************************************************************
        //
        // compose Message ACK message and send
        //
        //*********************************************************************************************
        public void BuildMessageAck()
        {
            // Writes a 9-byte acknowledge frame whose 2-byte body holds only the module ID and the
            // acknowledge message number.
            int iStartIndex;
            byte bWriteByte;

            // create header
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The full frame is 0xAA 0xF0 0x00 0x02 0x00, then the two IDs, the checksum and 0x55.
            int iMessageSize = 2;           // message id B1, module id 1
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageSize;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iMessageSize >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            // create body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module Id
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_MessageAcknowledgeID; // Message Ack (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iMessageSize);
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }


        //*********************************************************************************************
        //
        // compose Button Message message and send
        //
        //*********************************************************************************************
        public void BuildButtonReport(byte bType, ushort usTempWeldNumber)
        {
            // Writes a Button Report frame with a 24-byte body: the module and message IDs, bType,
            // the 2-byte weld number low byte first, then 19 zero bytes of padding. InstigateJoin
            // calls it with its button byte and the matched weld's number.
            int iStartIndex;
            byte bWriteByte;

            // create header
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            bWriteByte = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bWriteByte = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 24 = 2 ID bytes + 1 type byte + 2 weld number bytes + 19 padding bytes. Adding a
            // field means shrinking the padding or raising this size.
            int iMessageSize = 24;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageSize;// Message Size
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iMessageSize >> 8);// Message Size
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            // create body
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); // Module Id
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_ButtonReportID; // Button Report (message number)
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = bType; // Weld Type
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Example: weld number 300 (0x012C) is sent as 0x2C then 0x01.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)usTempWeldNumber; // Weld Number
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTempWeldNumber >> 8); // Weld Number
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The padding keeps the body at the declared 24 bytes.
            for (int Location = 0; Location < 19; Location++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = 0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }// Dummy bytes

            // Checksum
            bWriteByte = (byte)Checksum(iStartIndex, iMessageSize);
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // footer
            bWriteByte = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bWriteByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }
    }
}
