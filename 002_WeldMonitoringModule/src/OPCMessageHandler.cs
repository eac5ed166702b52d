/*
 * Frames weld-monitoring data for an OPC link over two shared byte buffers held in
 * GlobalVariables. ProcessOPCMessage scans the receive buffer for one framed message, and the Send
 * and Build methods append framed messages to the send buffer. A frame is 0xAA, a type byte, a
 * message-count byte, a two-byte little-endian payload length, the payload, a one-byte additive
 * checksum and two 0x55 bytes. Each sender records the send buffer's write index before writing,
 * so Checksum can read the just-written type, count, length and payload back out of that same
 * buffer and sum them. The weld report senders split each number into bytes through the shared
 * GlobalVariables.uDummy scratch, and pass gas values through the gas-flow mapping method first.
 */
using System;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Keeps one reusable receive scratch array. All buffer positions and counters live in
    /// GlobalVariables, so an instance carries no frame position from one call to the next.
    /// </summary>
    class OPCMessageHandler
    {
        /// <summary>
        /// Scratch copy of the frame being parsed, refilled from index 0 on each call. Lengths
        /// below 512 allow at most 511 payload bytes, and the parser copies 5 header bytes, the
        /// payload and 2 trailing bytes. That is at most 5 + 511 + 2 = 518 bytes, which fits in
        /// 519.
        /// </summary>
        byte[] bMessageArray = new byte[512 + 7];
        
        /// <summary>
        /// Examines at most one frame at the head of the receive buffer per call, so a caller must
        /// call it repeatedly to drain several frames. It reads ahead with a local index and
        /// assigns CurrentReadIndex only when a whole frame is present and accepted. An incomplete
        /// frame leaves the read index where it was, so the same bytes are parsed again once more
        /// data has arrived.
        /// </summary>
        public void ProcessOPCMessage()
        {
            int iLength, iTemp1;
            // i counts the bytes copied into bMessageArray. After the payload loop, i - 2 and i -
            // 1 index the last two bytes read.
            int i = 0;
            iLength = 0;

            // Seven bytes is the smallest span this parser consumes, which is a zero-length
            // payload. With fewer bytes buffered the call returns without touching the buffer.
            if (GlobalVariables.bOPCEthernetReceiveBuffer.Count >= 7)
            {
                // iTemp1 is a look-ahead cursor stepped with NextTempIndex. CurrentReadIndex stays
                // at the frame start until one of the branches below commits the frame or calls
                // ReSynch.
                iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.CurrentReadIndex; //Save in case we don't have entire msg
                byte bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                bMessageArray[i++] = bTemp;
                iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                // A head byte other than the 0xAA starter means the buffer is not aligned on a
                // frame. Control then goes to the ReSynch at the end of this method instead of
                // reading further.
                if (bTemp == 0xAA)
                {
                    bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                    bMessageArray[i++] = bTemp;
                    // The type byte is kept separately because the switch below dispatches on it
                    // after the payload has been copied.
                    byte bMsgType = bTemp;
                    iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                    if (bTemp >= 0 && bTemp <= 255)
                    {
                        bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                        // The message count is kept for the checksum test on type 0x0D below.
                        Byte bTotalMessages = bTemp;
                        bMessageArray[i++] = bTemp;
                        iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                        if (bTemp >= 0 && bTemp <= 255)
                        {
                            bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                            bMessageArray[i++] = bTemp;
                            iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                            // The length arrives least significant byte first: bytes 0x1E, 0x00
                            // give 30, and bytes 0x00, 0x02 give 512.
                            iLength = bTemp; //LSB
                            bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                            bMessageArray[i++] = bTemp;
                            iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                            iLength |= bTemp << 8; //MSB
                            // A length of 512 or more would not fit bMessageArray and is treated
                            // as a bad header, so the buffer is resynchronised. A length of
                            // exactly 511 is still accepted.
                            if (iLength < 512)
                            {
                                // The whole frame must already be buffered before any payload is
                                // copied. If it is not, neither branch below runs and nothing is
                                // committed, so the next call starts again from the same 0xAA
                                // byte. For example, a 30-byte payload needs Count of at least 37.
                                if (GlobalVariables.bOPCEthernetReceiveBuffer.Count >= iLength + 7)
                                { //Starter + type + nr msgs + length(2) + chksum + 55 + 55 == 7;
                                    // Copies iLength + 2 bytes after the 5-byte header: the
                                    // payload, the checksum and one following byte. The consumed
                                    // span is therefore 5 + iLength + 2 = iLength + 7 bytes,
                                    // matching the Count test above. The cursor ends just past
                                    // that span.
                                    for (int j = 0; j < iLength + 2; j++)
                                    { //We need to look at data + chksum
                                        bTemp = GlobalVariables.bOPCEthernetReceiveBuffer.GetDataAtLocation(iTemp1);
                                        iTemp1 = GlobalVariables.bOPCEthernetReceiveBuffer.NextTempIndex(iTemp1);
                                        bMessageArray[i++] = bTemp;
                                    }
                                    // Only type 0x0D has its bytes checked. Any other type is
                                    // skipped by moving the read index to the cursor, without
                                    // inspecting the content.
                                    switch (bMsgType)
                                    {
                                        case 0x0D: //To OPC from DDM, PLC Alive Request
                                            // bMessageArray[i - 2] is the checksum byte, and
                                            // bMessageArray[i - 1] is the byte after it, which
                                            // must be 85 (0x55). The expected checksum adds only
                                            // the type (13) and the count. That is the whole sum
                                            // Checksum produces when both length bytes and the
                                            // payload are zero. For example, a count of 2 needs a
                                            // checksum byte of 15.
                                            if ((bMessageArray[i - 2] == 13 + bTotalMessages) && (bMessageArray[i - 1] == 85))
                                            {
                                                // A valid request reloads the shared counter
                                                // GlobalVariables.iOPCHeartBeatPolling with 3. It
                                                // then commits the frame by moving the read index to
                                                // the cursor.
                                                GlobalVariables.iOPCHeartBeatPolling = 3;
                                                GlobalVariables.bOPCEthernetReceiveBuffer.CurrentReadIndex = iTemp1;
                                            }
                                            else
                                            {
                                                // A failed check does not commit the frame; the
                                                // buffer's ReSynch decides where reading resumes.
                                                GlobalVariables.bOPCEthernetReceiveBuffer.ReSynch();
                                            }
                                            break;

                                        default:
                                            // Frames of any other type are consumed and dropped,
                                            // so an unrecognised type still advances the stream
                                            // instead of stalling it.
                                            GlobalVariables.bOPCEthernetReceiveBuffer.CurrentReadIndex = iTemp1;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Reached only for lengths of 512 or more.
                                GlobalVariables.bOPCEthernetReceiveBuffer.ReSynch();
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the byte at the read position is not 0xAA. Apart from the
                    // length test, this is the only path to ReSynch, because the 0..255 tests on
                    // the type and count bytes pass for every byte value.
                    GlobalVariables.bOPCEthernetReceiveBuffer.ReSynch();
                }
            }
        }

        /// <summary>
        /// Appends a zero-payload frame whose type byte is GlobalVariables.NodetOPC_AliveReqID_OLD.
        /// With count and length both zero, its checksum byte is that type value alone.
        /// </summary>
        public void BuildPCAliveRequestMessageOLD()
        {
            // The index is captured before the 0xAA byte is written; Checksum steps past it to
            // start summing at the type byte.
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = GlobalVariables.NodetOPC_AliveReqID_OLD;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            iDataLength = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // Checksum reads back the four header bytes already written, so it must run after both
            // length bytes and before the checksum byte itself is written.
            bSendByte = (byte)Checksum(iStartIndex, 0x00);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
         }

        /// <summary>
        /// Appends a zero-payload frame with type 0x00 and count 0x00, so the checksum is 0 and the
        /// whole frame is AA 00 00 00 00 00 55 55.
        /// </summary>
        public void SendWeldStart()
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            iDataLength = 00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = (byte)Checksum(iStartIndex, 0);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a frame with type GlobalVariables.NodetOPC_NodeNameID and a fixed 30-byte
        /// payload. The payload is the first 20 elements of the active general table's sAssetName
        /// followed by 10 spaces.
        /// </summary>
        public void SendNodeName()
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = GlobalVariables.NodetOPC_NodeNameID;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // The declared length must equal the 20 + 10 bytes written below and the value passed
            // to Checksum. Changing the name width means changing all three.
            iDataLength = 30;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();

            // Exactly 20 elements are sent whatever the name's real length is.
            for (int i = 0; i < 20; i++)
            {
                // Each element is cast to a byte, which keeps only its low 8 bits. sAssetName must
                // hold at least 20 elements, or the indexing throws.
                GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)GlobalVariables.objActiveGeneralTable.sAssetName[i];
                GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            }
            // Ten 0x20 spaces pad the payload from 20 to the declared 30 bytes.
            for (int i = 0; i < 10; i++)
            {
                GlobalVariables.bOPCEthernetSendBuffer.Value = 0x20;
                GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            }
            // The sum covers the type, count, both length bytes and all 30 payload bytes.
            bSendByte = (byte)Checksum(iStartIndex, 30);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a frame with type 0x04 and a 42-byte text payload in three fixed-width parts.
        /// These are a 6-byte identifier, a 30-byte space-padded text chosen by
        /// GlobalVariables.bProductID, and a 6-byte status field.
        /// </summary>
        public void SendStaus()
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength, i;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x04;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // 42 = 6 identifier bytes + 30 text bytes + 6 status bytes, and the same 42 goes to
            // Checksum.
            iDataLength = 42;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();

            string cNumber, cManufacturer, sStatus;
            UInt16 us;

            // Each number is formatted with at least two digits, and exactly two characters are
            // sent. 4 becomes "04" and 15 stays "15", so the identifier is the six bytes "04-15 ".
            // A value of 100 or more would have its third digit dropped.
            us = 4; //Bench ID
            cNumber = us.ToString("00");
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cNumber[0];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cNumber[1];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)'-';
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            us = 15; //Station ID
            cNumber = us.ToString("00");
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cNumber[0];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cNumber[1];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)' ';
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // A bProductID of 66 selects the first text, and any other value the second. The loop
            // sends 30 characters, so each literal must be at least 30 characters long.
            if (GlobalVariables.bProductID == 66)
            {
                cManufacturer = "Miller Continuum              ";
                for (i = 0; i < 30; i++)
                {
                    GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cManufacturer[i];
                    GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
                }
            }
            else
            {
                cManufacturer = "Miller AxcessE                ";
                for (i = 0; i < 30; i++)
                {
                    GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)cManufacturer[i];
                    GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
                }
            }
            // The status field is the three characters of "Run" followed by three 0x20 spaces, 6
            // bytes in all.
            sStatus = "Run";
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)sStatus[0];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)sStatus[1];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)sStatus[2];
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = 0x20;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = 0x20;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = 0x20;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();

            // Sums the type 0x04, the count 0, the length bytes 42 and 0, and all 42 text bytes.
            bSendByte = (byte)Checksum(iStartIndex, 42);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a type 0x01 frame with eight 4-byte fields taken from objWeldProcess. They are
        /// arc duration, average current, voltage and wire speed, mapped average gas flow,
        /// deposited wire weight, wire consumption rate, and mapped gas used.
        /// SendEmptyWeldEndReport writes the same frame shape with zeros, so a change to the field
        /// list belongs in both.
        /// </summary>
        public void SendWeldEndReport(WeldProcess objWeldProcess)
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x01;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // 32 = 8 fields of 4 bytes each.
            iDataLength = 32;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // The arc duration goes through uDummy.uiDummy, and its bytes are sent bDummy0 first.
            // The float fields below use the opposite order and send bDummy3 first.
            GlobalVariables.uDummy.uiDummy = objWeldProcess.uiArcDuration;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // uDummy is shared global scratch. Each value must be stored and all four of its bytes
            // copied out before the next value overwrites it.
            GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalCurrentAverage;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalVoltageAverage;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // The global average gas flow passes through the gas-flow mapping method before it is
            // sent. That method multiplies by 1.0, so the value sent equals the average.
            float fGasFlowGlobalAvg = MapCenterpointGasFlowToAxcessEGasFlow(objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage);
            GlobalVariables.uDummy.fDummy = fGasFlowGlobalAvg;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // Multiplies grams by 0.002204622, the grams-to-pounds factor, so 1000 g gives
            // 2.204622.
            float fTempWire = objWeldProcess.fWireDepositionbyWeldInGrams * 0.002204622f;
            GlobalVariables.uDummy.fDummy = fTempWire;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // Divides the pound weight by uiArcDuration and scales the result by 36000. For
            // example, 2.204622 over a duration of 36000 gives 2.204622. The division is done in
            // float, so a zero duration yields infinity, or NaN when the weight is also 0, and
            // that value is sent as is.
            float fWireConsumptionRateInLbPerHr = fTempWire / objWeldProcess.uiArcDuration * 36000f;
            GlobalVariables.uDummy.fDummy = fWireConsumptionRateInLbPerHr;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // fTempWire is reused here to hold the mapped gas used by the weld, the eighth field.
            fTempWire=MapCenterpointGasFlowToAxcessEGasFlow(objWeldProcess.fGasUsedbyWeld);
            GlobalVariables.uDummy.fDummy = fTempWire;
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // The sum covers the type 0x01, the count 0, the length bytes 32 and 0, and all 32
            // field bytes.
            bSendByte = (byte)Checksum(iStartIndex, 32);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a type 0x01 frame with the same 32-byte layout as SendWeldEndReport but with
        /// every field zero. A 0.0f float is stored as four zero bytes, so the payload is all zeros
        /// and the checksum byte is 0x01 + 32 = 33.
        /// </summary>
        public void SendEmptyWeldEndReport()
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x01;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            iDataLength = 32;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // The zero arc duration keeps the bDummy0-first byte order of the non-empty report, so
            // both reports share one layout.
            GlobalVariables.uDummy.uiDummy = 0; //Arc Duration
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Weld Current
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Weld Voltage
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Wire Feed 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Gasflow
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Wire Weight
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Wire Consumption
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Gas Used
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // This 32 and iDataLength above must stay equal, or the checksum covers the wrong
            // span.
            bSendByte = (byte)Checksum(iStartIndex, 32);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a type 0x02 frame with four float fields from objWeldProcess: average current,
        /// voltage, wire speed and mapped gas flow. Each field is sent bDummy3 first through the
        /// shared uDummy scratch.
        /// </summary>
        public void SendIntraWeldReport(WeldProcess objWeldProcess)
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x02;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // 16 = 4 floats of 4 bytes. SendEmptyIntraWeldReport uses the same length and must
            // stay in step.
            iDataLength = 16;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.fCurrentAverage; 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.fVoltageAverage; 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.fWireSpeedAverage; 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = objWeldProcess.fGasFlowAverage;
            // The mapped value replaces the one just stored in uDummy.fDummy before any of its
            // bytes are read, so only the mapped gas flow is sent.
            float fGasFlowGlobalAvg = MapCenterpointGasFlowToAxcessEGasFlow(objWeldProcess.fGasFlowAverage);
            GlobalVariables.uDummy.fDummy = fGasFlowGlobalAvg; 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            // Sums the type 0x02, the count 0, the length bytes 16 and 0, and the 16 field bytes.
            bSendByte = (byte)Checksum(iStartIndex, 16);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Appends a type 0x02 frame with SendIntraWeldReport's layout and all four floats zero.
        /// The payload is then 16 zero bytes, and the checksum byte is 0x02 + 16 = 18.
        /// </summary>
        public void SendEmptyIntraWeldReport()
        {
            int iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.CurrentWriteIndex;
            int iDataLength;
            byte bSendByte;

            bSendByte = 0xAA;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x02;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Header byte
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x00;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;//Number of messages
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            iDataLength = 16;
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)iDataLength;//Start of LSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = (byte)(iDataLength >> 8);//MSB
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Weld Current
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Weld Voltage
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Wire Feed 
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = 0.0f; //Gasflow
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            GlobalVariables.bOPCEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = (byte)Checksum(iStartIndex, 16);
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte;
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 1
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
            bSendByte = 0x55;
            GlobalVariables.bOPCEthernetSendBuffer.Value = bSendByte; //Sync byte 2
            GlobalVariables.bOPCEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Returns the input multiplied by fCornerAdjustValue. Both report senders call it for gas
        /// flow and gas used.
        /// </summary>
        float MapCenterpointGasFlowToAxcessEGasFlow(float fGasFlowGlobalAvg)
        {
            float fCornerAdjustValue, fMappedGasFlow;
            byte bHoodSize = 5;

            fMappedGasFlow = fGasFlowGlobalAvg;

            //Switch code to match Axcess formula
            switch (bHoodSize)
            {
                case 0:
                    fCornerAdjustValue = 0.55f;// 4 inches
                    break;
                case 1:
                    fCornerAdjustValue = 1.16f;// 6 inches
                    break;
                case 2:
                    fCornerAdjustValue = 1.02f;// 8 inches
                    break;
                case 3:
                    fCornerAdjustValue = 1.03f;// 10 inches
                    break;
                case 4:
                    fCornerAdjustValue = 1.04f;// 12 inches
                    break;
                case 5:
                    fCornerAdjustValue = 1.09f;// 14 inches
                    break;
                case 6:
                    fCornerAdjustValue = 1.11f;// 16 inches
                    break;
                case 7:
                    fCornerAdjustValue = 1.13f;// 18 inches
                    break;
                case 8:
                    fCornerAdjustValue = 1.15f;// 20 inches
                    break;
                default:
                    fCornerAdjustValue = 1.02f;// 8 inches
                    break;
            }
            // This assignment replaces whichever value the switch picked, so the multiplication
            // below returns the input unchanged; 12.5 returns 12.5.
            fCornerAdjustValue = 1.0f;
            fMappedGasFlow *= fCornerAdjustValue;

            return fMappedGasFlow;
        }

        /// <summary>
        /// Sums iLength + 4 bytes of the send buffer, starting one position after iStartIndex: the
        /// type, count and two length bytes, then iLength payload bytes. The int sum is returned
        /// whole, and callers keep its low 8 bits with a byte cast. The checksum sent is therefore
        /// the sum modulo 256; a sum of 300 is sent as 44.
        /// </summary>
        int Checksum(int iStartIndex, int iLength)
        {
            int iCheckSum = 0;
            // The 4 counts the type, count and two length bytes. The 0xAA starter is skipped by
            // the step below instead.
            iLength += 4; //Add header + length (total 5 bytes), but remember that the starter is not included in checksum
            // iStartIndex points at the 0xAA byte, so one step moves it to the type byte.
            iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.NextTempIndex(iStartIndex);
            // The bytes are read back from the send buffer, so they must already be written. Any
            // bytes appended by another writer between the frame start and this call would be
            // summed in their place.
            for (int i = 0; i < iLength; i++)
            {
                iCheckSum += GlobalVariables.bOPCEthernetSendBuffer.GetDataAtLocation(iStartIndex);
                iStartIndex = GlobalVariables.bOPCEthernetSendBuffer.NextTempIndex(iStartIndex);
            }
            // Returns the full int sum; callers reduce it to one byte.
            return (iCheckSum);
        }
    }
}
