/*
 * Builds two kinds of outgoing frame in the shared buffer GlobalVariables.bEthernetSendBuffer: a
 * short report of one address/value pair, and a long report of a weld's measured statistics. Both
 * methods write one byte at a time by setting Value and then calling NextWrite, and both use the
 * same layout: three fixed lead bytes, a two-byte payload length sent low byte first, the product
 * ID, a message-type byte, the payload, a checksum byte and a closing 0x55. Each records the
 * buffer's write index before its first byte and passes it with the length to Checksum. In both,
 * the length value equals the count of bytes from the product ID through the last payload byte, so
 * any field added or removed must be matched by a change to i_len.
 */
namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {        
        /// <summary>
        /// Appends a 31-byte frame carrying bType and the address and value from sTempStruct. The
        /// 24-byte payload counted by i_len is the product ID (1), message type 0x09 (1), bType
        /// (1), address (2), value (2) and 17 zero bytes, so the frame is 5 header bytes + 24 +
        /// checksum + 0x55 = 31. Unlike BuildFSMessage, this method does not look at
        /// eEthernetStatus, so it appends the frame every time it is called.
        /// </summary>
        public void BuildButtonReportRTAorPCODE(byte bType, GlobalVariables.RTA_PCODE_STRUCT sTempStruct)
        {            
            int i_chksum_start;
            int i_len;
            byte bDummy;

            // The index of the frame's first byte must be read before anything is written, because
            // Checksum is handed this start position together with i_len; reading it later would
            // point Checksum at the wrong bytes.
            i_chksum_start = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

            // Fixed lead bytes 0xAA, 0xF0, 0x00 open every frame built in this class, and
            // BuildFSMessage writes the same three in the same order.
            bDummy = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bDummy = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bDummy = 0x00;
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The payload length goes out low byte first and then high byte. 24 is 0x18, so the
            // two bytes written are 0x18 and 0x00. The count covers the product ID through the
            // last padding byte, not the lead bytes, the length field itself, the checksum or the
            // closing byte.
            i_len = 24;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)i_len;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(i_len >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The product ID is the first byte counted by i_len.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Message-type byte for this report, in the same position that BuildFSMessage marks
            // with its msgtype comment.
            bDummy = 0x09;
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // bType is copied as given; no range or value check is made here, so the caller alone
            // decides which kind of report the frame carries.
            GlobalVariables.bEthernetSendBuffer.Value = bType;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The 16-bit address is split low byte first: an address of 0x1234 is written as 0x34
            // and then 0x12.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sTempStruct.ui16Address;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(sTempStruct.ui16Address >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The value uses the same low-then-high order as the address, so together they fill
            // payload bytes four to seven.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)sTempStruct.ui16Value;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(sTempStruct.ui16Value >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // After the length field, seven payload bytes have been written so far (product ID,
            // type, bType, two address bytes, two value bytes); seventeen zeros bring the total to
            // the declared 24. Changing this loop count without changing i_len breaks that match.
            for (int i = 0; i < 17; i++)
            {
                GlobalVariables.bEthernetSendBuffer.Value = 0x00;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Checksum is called only after every payload byte is in the buffer, and the cast
            // keeps only the low 8 bits of its result before it is written.
            bDummy = (byte)Checksum(i_chksum_start, i_len);
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The closing byte 0x55 is the last byte of the frame; the method writes nothing more
            // to the buffer after it.
            bDummy = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bDummy;
            GlobalVariables.bEthernetSendBuffer.NextWrite();            
        }        

        /// <summary>
        /// Appends a 141-byte frame with message type 0x23 holding the part ID, the working weld
        /// number, the weld mode, three deviation values and the statistics held in objWeldProcess.
        /// The 134-byte payload is product ID and type (2), part ID and weld number (4), weld mode
        /// (1), deviation fields (5), 28 floats of four bytes (112) and ten one-byte margins (10):
        /// 2 + 4 + 1 + 5 + 112 + 10 = 134. Nothing is written unless eEthernetStatus is
        /// connected_complete.
        /// </summary>
        public void BuildFSMessage(WeldProcess objWeldProcess)
        {
            int i_chksum_start;
            int i_len;            
            byte bDummy;
            ushort usDummy;
            WeldSchedule sTempWeldSchedule = new WeldSchedule();
            
            // When the connection state is anything other than connected_complete, the method
            // returns without reading the part data or touching the buffer, so the buffer is left
            // exactly as it was.
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                // Only the first schedule of the active weld is used, and only its bWeldMode
                // reaches the frame. The lookup needs objCurrentPart, a weld at usActiveWeldIndex
                // and at least one schedule; because it runs before the first write, a failing
                // lookup leaves the buffer unchanged.
                sTempWeldSchedule = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0];
                // Frame start is captured after the schedule lookup and before the first byte, so
                // it points exactly at the 0xAA written next.
                i_chksum_start = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

                // Same three lead bytes as BuildButtonReportRTAorPCODE, which lets both frame
                // kinds share one framing scheme.
                bDummy = 0xAA;
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                bDummy = 0xF0;
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                bDummy = 0x00;
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 134 is 0x86, which fits in one byte, so the length field goes out as 0x86
                // followed by 0x00.
                i_len = 134;
                GlobalVariables.bEthernetSendBuffer.Value = (byte)i_len;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(i_len >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The product ID opens the counted payload, as in the button report.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                bDummy = 0x23;   //msgtype
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Part ID from objCurrentPart, split low byte first: a part ID of 0x0102 is
                // written as 0x02 and then 0x01.
                usDummy = GlobalVariables.objCurrentPart.usPartID;
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usDummy >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The weld number comes from iWorkingWeldNumber, a separate global from
                // usActiveWeldIndex used above to choose the schedule. Only bits 0 to 15 reach the
                // frame, low byte first, so a value of 300 is written as 0x2C and then 0x01.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.iWorkingWeldNumber;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.iWorkingWeldNumber >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Weld mode is a single byte taken from the first schedule chosen above.
                GlobalVariables.bEthernetSendBuffer.Value = sTempWeldSchedule.bWeldMode;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Three deviation fields follow: a two-byte value, a one-byte value, then another
                // two-byte value, five bytes in all, with both 16-bit values written low byte
                // first.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usCurrentWindowProcessDeviation;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usCurrentWindowProcessDeviation >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bCurrentWindowsSPProcessDeviation;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // This two-byte value closes the fixed-size fields; the float blocks start right
                // after it.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usCurrentWindowSAProcessDeviation;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usCurrentWindowSAProcessDeviation >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Each float is stored in the shared uDummy and its four bytes are copied out in
                // the order bDummy0 to bDummy3. The assignment must come before the four reads,
                // and the next assignment overwrites uDummy, so a value's store and its four
                // writes have to stay together. This value opens the current block of eight
                // floats.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fCurrentAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The remaining current statistics come from objWeldProcess.sSACurrent, after the
                // average that is read from objWeldProcess itself.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fCurrentRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fCurrentLocalMaximum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fCurrentLocalMinimum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Peak and background local averages follow the local maximum and minimum, in that
                // order.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fPeakCurrentLocalAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fBckgndCurrentLocalAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // fPPSLocal and then fPWLocal close the eight-float current block, 32 bytes in
                // all.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fPPSLocal;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fPWLocal;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Voltage block of seven floats: the average from objWeldProcess and six
                // statistics from sSAVoltage, ending with fShortCircuitFrequency, 28 bytes in all.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fVoltageAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fVoltageRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fVoltageLocalMaximum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fVoltageLocalMinimum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The voltage peak and background averages keep the same relative order as the
                // matching current fields above.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fPeakVoltageLocalAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fBckgndVoltageLocalAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // fShortCircuitFrequency is the only voltage field with no counterpart in the
                // current block, which is why this block has seven floats instead of eight.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fShortCircuitFrequency;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // A single power value sits between the voltage and wire speed blocks; moving it
                // would shift every later field in the payload.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fPowerInput;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Wire speed, gas flow and aux sensor each use one pattern of four floats: the
                // average from objWeldProcess, then standard deviation, local maximum and local
                // minimum from the matching statistics object.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fWireSpeedAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fWireSpeedStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fWireSpeedLocalMaximum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fWireSpeedLocalMinimum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Gas flow block, four floats, in the same order as the wire speed block.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fGasFlowAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGasFlowStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGasFlowLocalMaximum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGasFlowLocalMinimum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Aux sensor block, four floats; after its last byte, 28 floats (8 + 7 + 1 + 4 + 4
                // + 4), or 112 bytes, have been written.
                GlobalVariables.uDummy.fDummy = objWeldProcess.fAuxSensorAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fAuxSensorStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fAuxSensorLocalMaximum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fAuxSensorLocalMinimum;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();



                // Ten one-byte margins follow, upper then lower, for current, voltage, wire speed,
                // gas flow and aux sensor, the same order as the float blocks. Each cast keeps
                // only the low 8 bits of the int, so 100 is written as 100, but 300 would be
                // written as 44 and -1 as 255.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSACurrent.iCurrentUpperMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSACurrent.iCurrentLowerMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAVoltage.iVoltageUpperMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAVoltage.iVoltageLowerMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Wire speed margins occupy the fifth and sixth of the ten margin bytes.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAWireSpeed.iWireSpeedUpperMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAWireSpeed.iWireSpeedLowerMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAGasFlow.iGasFlowUpperMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAGasFlow.iGasFlowLowerMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The aux sensor pair is the last two payload bytes, bringing the count to the 134
                // declared in i_len.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAAuxSensor.iAuxSensorUpperMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sSAAuxSensor.iAuxSensorLowerMarginCalculatedAsPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Checksum runs only after the last margin byte is in the buffer, so every counted
                // byte is present when it is called; its result is cut to one byte.
                bDummy = (byte)Checksum(i_chksum_start, i_len);
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The closing 0x55 ends the frame at 5 + 134 + 2 = 141 bytes in total.
                bDummy = 0x55;
                GlobalVariables.bEthernetSendBuffer.Value = bDummy;
                GlobalVariables.bEthernetSendBuffer.NextWrite();               
            }
        }
    }
}
