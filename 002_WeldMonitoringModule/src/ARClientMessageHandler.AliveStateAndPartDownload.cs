/*
 * Serializes outgoing frames byte by byte into the shared GlobalVariables.bEthernetSendBuffer, and
 * parses a part-tracking download from bMessageArray into GlobalVariables.lActivePartList. Every
 * builder records CurrentWriteIndex, then writes 0xAA, a command byte, a zero byte, a two-byte
 * payload length (low byte first), the payload, a checksum byte from Checksum and a closing 0x55.
 * Checksum re-reads the bytes already written from the recorded start, so a builder calls it only
 * after its payload is complete and before the checksum byte is written. The time-stamped builders
 * call dtDateTime.CheckSystemTime first and then copy its last-correct date fields into the
 * payload.
 */
using System;
using System.Net.Sockets;
using System.Timers;

namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /// <summary>
        /// Builds a frame with an empty payload whose command byte is NodetPC_AliveReqID_OLD
        /// itself, unlike the newer builders, which put 0xF0 there and the message ID inside the
        /// payload.
        /// </summary>
        public void BuildPCAliveRequestMessageOLD()
        {
            int iStartIndex, iLength;
            byte bTempValue;

            // The start index points at the 0xAA byte; Checksum steps past it before summing, so
            // it must be taken before anything is written.
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

            // 0xAA opens the frame, and the matching 0x55 is written after the checksum.
            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // After the command byte comes a zero byte, then the length as two bytes.
            bTempValue = GlobalVariables.NodetPC_AliveReqID_OLD;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The payload is empty, so Checksum sums only the four header bytes that follow 0xAA.
            iLength = 0;

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Only the low 8 bits of Checksum's sum survive the byte cast, so the checksum is the
            // header-plus-payload sum modulo 256.
            bTempValue = (byte)Checksum(iStartIndex, 0);

            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The closing marker goes after the checksum, so it is not part of the sum.
            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

        }

        /// <summary>
        /// Frames the configuration upload: four IP address octets, seven zero bytes, the
        /// 20-character asset name and ten space bytes, for 41 payload bytes.
        /// </summary>
        public void BuildOPCUploadMessage()
        {
            int iStartIndex, iLength, iIPAdressOffset;
            byte bTempValue;
            char[] cSeperator = new char[] { '.' };
            string[] sIP;
            string sIP1, sIP2, sIP3, sIP4;

            // Taken before the 0xAA byte is written, so Checksum can walk forward from the frame
            // start.
            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.NodetPC_DeviceConfigurationID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 41 = 4 IP octets + 7 zero bytes + 20 asset-name bytes + 10 padding bytes; changing
            // any of the field writes below means changing this count too, or Checksum will cover
            // the wrong bytes.
            iLength = 41;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // sIPAdress must be a dotted string with at least four parts, each a decimal value
            // from 0 to 255; fewer parts throw IndexOutOfRangeException and a non-numeric or
            // out-of-range part makes byte.Parse throw, leaving a partly written frame in the
            // buffer.
            sIP = GlobalVariables.sIPAdress.Split(cSeperator);

            sIP1 = sIP[0];
            sIP2 = sIP[1];
            sIP3 = sIP[2];
            sIP4 = sIP[3];

            bTempValue = byte.Parse(sIP1);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = byte.Parse(sIP2);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = byte.Parse(sIP3);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = byte.Parse(sIP4);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Seven zero bytes follow the address; they are counted in the 41-byte length.
            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Exactly 20 characters of sAssetName are sent, so it must hold at least 20; each char
            // is cast to byte, keeping only its low 8 bits.
            for (iIPAdressOffset = 0; iIPAdressOffset < 20; iIPAdressOffset++)
            {
                bTempValue = (byte)GlobalVariables.objActiveGeneralTable.sAssetName[iIPAdressOffset];
                GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }
            // Ten bytes of 32 (an ASCII space) pad the payload to its 41 bytes.
            for (iIPAdressOffset = 0; iIPAdressOffset < 10; iIPAdressOffset++)
            {
                bTempValue = 32;
                GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }


            // Sums the four header bytes after 0xAA plus the 41 payload bytes, 45 bytes in all.
            bTempValue = (byte)Checksum(iStartIndex, iLength);

            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Builds the current alive request: command byte 0xF0, then a two-byte payload of product
        /// ID and NodetPC_AliveReqID.
        /// </summary>
        public void BuildPCAliveRequestMessage()
        {
            int iStartIndex, iLength;
            byte bTempValue;

            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
           
            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 0xF0 is the command byte shared by the alive, debug, state and cell-state frames;
            // the byte that tells them apart is the message ID written after bProductID.
            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            // The two payload bytes are bProductID and the alive request ID.
            iLength = 2;

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);

            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The high length byte is written as a constant 0 here, not as iLength >> 8.
            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            
            // Product ID first, then the message ID; the same order starts every 0xF0 payload in
            // this class.
            bTempValue = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = GlobalVariables.NodetPC_AliveReqID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            // Covers 2 + 4 = 6 bytes: 0xF0, 0, 2, 0, bProductID and the request ID.
            bTempValue = (byte)Checksum(iStartIndex, iLength);

            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

        }

        /// <summary>
        /// Frames a debug message: product ID, debug message ID, six date/time bytes, message type
        /// 1, then the first iDebugMsgLength bytes of objDebug.iDebugArray.
        /// </summary>
        public void BuildDebugMessage(DebugClass objDebug)
        {
            int iStartIndex, iLength, iDebugMsgIdx;
            byte bTempValue;

            // CheckSystemTime is given the current local time before the LastCorrectValueOf fields
            // are read below, so any update it makes to them lands in this frame.
            System.DateTime localTime = DateTime.Now;
            GlobalVariables.dtDateTime.CheckSystemTime(localTime);

            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 2 bytes for product and message ID plus 7 for the six date/time bytes and the
            // message type; a 10-byte debug text gives 19, and Checksum then sums 23 bytes.
            iLength = objDebug.iDebugMsgLength + 2 + 7;

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);

            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            bTempValue = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = GlobalVariables.NodetPC_DebugMessageID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The date/time order on the wire is month, day, two-digit year, second, minute, hour;
            // the state and cell-state frames use the same order.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMonth); // month
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfDay); // day
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The year is sent as an offset from 2000, so 2024 goes out as 24.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // year
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfSecond); // second
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMinute); // minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfHour); // hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();

	        // Type 1 marks a debug message here; the cell-state frame sends type 2 in the same
	        // position.
	        GlobalVariables.bEthernetSendBuffer.Value = 1; // message type
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            

            // Copies exactly iDebugMsgLength bytes, so iDebugArray must hold at least that many; a
            // length of zero leaves a nine-byte payload.
            for (iDebugMsgIdx = 0; iDebugMsgIdx < objDebug.iDebugMsgLength; iDebugMsgIdx++)
            {
   	            bTempValue = objDebug.iDebugArray[iDebugMsgIdx];
                GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

	        // Computed only after the last debug byte is written, because Checksum reads the bytes
	        // back out of the buffer.
	        bTempValue = (byte)Checksum(iStartIndex, iLength);

            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

	        bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        /// <summary>
        /// Frames a state report: product ID, NodetPC_WMM_StateMessageID, six date/time bytes, then
        /// the major state (cast from the enum to a byte) and the minor state.
        /// </summary>
        public void BuildWMM_StateMessage(GlobalVariables.WMM_STATE_MAJOR bMajorState, byte bMinorState)
        {
            int iStartIndex, iLength;
            byte bTempValue;

            System.DateTime localTime = DateTime.Now;
            GlobalVariables.dtDateTime.CheckSystemTime(localTime);

            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            
            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // 2 ID bytes + 6 date/time bytes + 2 state bytes = 10; unlike the debug and cell-state
            // frames there is no message-type byte.
            iLength = 2 + 6 + 2;
   	        GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

   	        bTempValue = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
   	        bTempValue = GlobalVariables.NodetPC_WMM_StateMessageID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMonth); // month
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfDay); // day
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // year
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfSecond); // second
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMinute); // minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfHour); // hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();

           

            // The enum value is narrowed to one byte, so only the low 8 bits of bMajorState are
            // sent.
            bTempValue = (byte)bMajorState; // major state
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = bMinorState; // WMM minor state
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();


	        bTempValue = (byte)Checksum(iStartIndex, iLength);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }


        /// <summary>
        /// Frames the cell state: product ID, message ID 0x32, six date/time bytes, message type 2,
        /// version 0 and the four bytes of GlobalVariables.objCellState.
        /// </summary>
        public void BuildCellStateMessage()
        {
            int iStartIndex, iLength;
            byte bTempValue;

            System.DateTime localTime = DateTime.Now;
            GlobalVariables.dtDateTime.CheckSystemTime(localTime);

            iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
  

            bTempValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
   
            // 2 ID bytes + 2 for message type and version + 6 date/time bytes + 4 state bytes =
            // 14, so Checksum sums 18 bytes.
            iLength = 2 + 2 + 6 + 4;

   	        GlobalVariables.bEthernetSendBuffer.Value = (byte)(iLength);

            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bTempValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The message ID is the literal 0x32 here rather than a GlobalVariables constant like
            // the other frames use.
            bTempValue = 0x32;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMonth); // month
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfDay); // day
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); // year
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfSecond); // second
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfMinute); // minute
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfHour); // hour
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Message type 2 and version 0 come before the state bytes and are counted in the
            // 14-byte length.
            GlobalVariables.bEthernetSendBuffer.Value = 2; // message type
            GlobalVariables.bEthernetSendBuffer.NextWrite();


            GlobalVariables.bEthernetSendBuffer.Value = 0; // version
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // The four objCellState bytes are copied in order bByte1 to bByte4 with no change.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCellState.bByte1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCellState.bByte2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCellState.bByte3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCellState.bByte4;
            GlobalVariables.bEthernetSendBuffer.NextWrite();



	        // Summed after the last state byte is in the buffer; the 0x55 end marker is written
	        // afterwards and so is left out of the sum.
	        bTempValue = (byte)Checksum(iStartIndex, iLength);
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            bTempValue = 0x55;
            GlobalVariables.bEthernetSendBuffer.Value = bTempValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

 

        /// <summary>
        /// Sums the four header bytes that follow 0xAA (command, zero, length low, length high) and
        /// then iLength payload bytes, reading back from bEthernetSendBuffer; callers cast the int
        /// result to byte, which keeps the sum modulo 256.
        /// </summary>
        int Checksum(int iStartIndex, int iLength)
        {
            int iChkData = 0;
            int i;

            // The 4 added here covers the command byte, the zero byte and both length bytes; for
            // iLength = 2 the loop reads 6 bytes.
            iLength += 4;

            // Steps once past the 0xAA byte at the recorded start, so the start marker is never
            // summed.
            iStartIndex = GlobalVariables.bEthernetSendBuffer.NextTempIndex(iStartIndex);

            // The index is a local copy moved with NextTempIndex and read with GetDataAtLocation,
            // and CurrentWriteIndex is not touched, so the checksum byte that follows is written
            // right after the payload.
            for (i = 0; i < iLength; i++)
            {
                iChkData += GlobalVariables.bEthernetSendBuffer.GetDataAtLocation(iStartIndex);
                iStartIndex = GlobalVariables.bEthernetSendBuffer.NextTempIndex(iStartIndex);
            }
            // The sum can exceed 255, for example 0xF0 + 2 + two more bytes already passes 240;
            // only the callers' byte cast reduces it.
            return iChkData;
        }

        /// <summary>
        /// Reads a part definition from bMessageArray, starting at offset 7, into the existing
        /// entry lActivePartList[usTempPartIndex], which must already exist; fields end at offset
        /// 65, or 67 when the access-level field is present.
        /// </summary>
        public void HandlePartTrackingDownload(ushort usTempPartIndex)
        {
            ushort usTemp;

            // Offset 7 is where the part fields begin; everything before it is not read here.
            int iBufferOffset = 7;

            // Part ID
            usTemp = bMessageArray[iBufferOffset++];
            // Two bytes are combined low byte first, so 0x34 then 0x12 gives 0x1234.
            usTemp = (ushort)(usTemp | (ushort)(bMessageArray[iBufferOffset++] << 8));
            GlobalVariables.lActivePartList[usTempPartIndex].usPartID = usTemp;

            // Number of Welds
            usTemp = bMessageArray[iBufferOffset++];
            usTemp = (ushort)(usTemp | (ushort)(bMessageArray[iBufferOffset++] << 8));
            // Both weld-count bytes are always consumed so later offsets stay fixed, but the value
            // is stored only when the operational mode is not NUMBER_OF_WELDS_MODE.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode != (byte)GlobalVariables.WMM_OPERATIONAL_MODE.NUMBER_OF_WELDS_MODE)
                GlobalVariables.lActivePartList[usTempPartIndex].usNumberOfWelds = usTemp;


            // One byte at offset 11 goes into bAlarmEnable.
            byte val = bMessageArray[iBufferOffset++];
            GlobalVariables.lActivePartList[usTempPartIndex].bAlarmEnable = val;

            // The four bytes are loaded into the shared GlobalVariables.uDummy in wire order and
            // read back as fDummy; the writes and the read must stay together because every float
            // field below reuses the same scratch object.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[iBufferOffset++];
            GlobalVariables.lActivePartList[usTempPartIndex].fTotalArcTimeLowerLimit = GlobalVariables.uDummy.fDummy;
            // Only a lower arc-time limit is received; setting the upper limit to Single.MaxValue
            // makes that limit one-sided.
            GlobalVariables.lActivePartList[usTempPartIndex].fTotalArcTimeUpperLimit = Single.MaxValue;


            GlobalVariables.uDummy.bDummy0 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[iBufferOffset++];
            GlobalVariables.lActivePartList[usTempPartIndex].fClampTimeUpperLimit = GlobalVariables.uDummy.fDummy;
            // For clamp time the received value is the upper limit and the lower limit is fixed at
            // 0, the reverse of the arc-time and wire-used fields.
            GlobalVariables.lActivePartList[usTempPartIndex].fClampTimeLowerLimit = 0;


            GlobalVariables.uDummy.bDummy0 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[iBufferOffset++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[iBufferOffset++];
            GlobalVariables.lActivePartList[usTempPartIndex].fWireUsedLowerLimit = GlobalVariables.uDummy.fDummy;
            // Wire used, like arc time, gets only a lower limit from the message; the upper limit
            // is Single.MaxValue.
            GlobalVariables.lActivePartList[usTempPartIndex].fWireUsedUpperLimit = Single.MaxValue;

            // sPartName and sPartBarCode take exactly 20 bytes each, offsets 24 to 43 and 44 to
            // 63; each byte becomes one char with no terminator handling, so padding bytes are
            // kept as they arrive.
            for (int i = 0; i < 20; i++)
            {
                GlobalVariables.lActivePartList[usTempPartIndex].sPartName[i] = (char)(bMessageArray[iBufferOffset++]);
            }

            for (int i = 0; i < 20; i++)
            {
                GlobalVariables.lActivePartList[usTempPartIndex].sPartBarCode[i] = (char)(bMessageArray[iBufferOffset++]);
            }

            // The mode byte at offset 64 is the last field every message carries.
            GlobalVariables.lActivePartList[usTempPartIndex].bMode = bMessageArray[iBufferOffset++];

            // The two-byte access level at offsets 65 and 66 is read only when ValidateWMMVersion
            // accepts bCPVersionSupportingWMM4_06; otherwise those bytes are never read.
            if(GeneralStatic.ValidateWMMVersion(GlobalVariables.bCPVersionSupportingWMM4_06))
            {
                // Part Access Level
                usTemp = bMessageArray[iBufferOffset++];
                usTemp = (ushort)(usTemp | (ushort)(bMessageArray[iBufferOffset++] << 8));
                GlobalVariables.lActivePartList[usTempPartIndex].usPartAccessLevel = usTemp;
            }
            else
            {
                // Without the version check passing, the access level is reset to 0, so an earlier
                // value for this part does not carry over.
                GlobalVariables.lActivePartList[usTempPartIndex].usPartAccessLevel = 0;
            }
        }
    }
}
