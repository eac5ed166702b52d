/*
 * Packs the results of one finished weld into a fixed-length binary frame and appends it to the
 * shared Ethernet send buffer, but only while the link reports connected_complete. BuildWeldReport
 * writes a five-byte header, then 268 data bytes, then one checksum byte and a closing 0x55, for
 * 275 bytes in all. The header holds two marker bytes, a zero byte and the little-endian length
 * 268. The data comes from the WeldProcess argument, the first schedule of the chosen weld, and
 * many GlobalVariables fields. The receiver reads fields by position, so the order of the writes
 * below is the message format itself.
 */
using System;
using System.IO.Ports;
using System.Data.SqlClient;
using System.Runtime.InteropServices; // for dll access
using System.IO;    // for sql text file copy
using System.Text.RegularExpressions;   // for regular expression

namespace WeldMonitoringModule
{
    internal partial class ARClientMessageHandler
    {
        /// <summary>
        /// Appends one weld report frame to GlobalVariables.bEthernetSendBuffer and returns
        /// nothing. objWeldProcess supplies the measured statistics, fault and warning codes,
        /// margins and fault percentages. dt goes only to CheckSystemTime. usTempIndex picks the
        /// weld in objCurrentPart.lWeldList whose first schedule supplies the delay times and weld
        /// mode. A caller can tell whether a frame was written only by the buffer's write index,
        /// since nothing is returned either way.
        /// </summary>
        public void BuildWeldReport(WeldProcess objWeldProcess, DateTime dt,  ushort usTempIndex)
        {
            // Runs on every call, connected or not, and before any LastCorrectValueOf field is
            // read below. The frame's date and time bytes come from those dtDateTime fields, never
            // from dt directly, so this call has to stay ahead of the date writes.
            GlobalVariables.dtDateTime.CheckSystemTime(dt);
            // Counted on every call, including calls that build no frame because the link is down,
            // so it does not equal the number of frames sent.
            GlobalVariables.iGlobalTemp1 += 1;

            // In any other link state nothing is appended and the report is not held back for a
            // later call. Only the two statements above take effect, and the buffer is left
            // untouched.
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                // Buffer position of this frame's first header byte, taken before anything is
                // written. It is handed to Checksum at the end so the checksum can be tied to this
                // frame's place in the buffer.
                int iTempIndex;
                // Despite its name this holds the data length 268, not a checksum. It is written
                // into the header's two length bytes and passed as the second argument to
                // Checksum.
                int uiCheckSum;
                WeldSchedule objWeldSchedule = new WeldSchedule();
                byte bTemp;
                ushort usTemp;
                // Only the first schedule of the weld at usTempIndex is read. It supplies the
                // start delay, end delay and weld mode at data offsets 14 to 16.
                objWeldSchedule = GlobalVariables.objCurrentPart.lWeldList[usTempIndex].lScheduleList[0]; 

                //Identify the location of data block in buffer to place the checksum number of this block to the end of this block.
                iTempIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

                //HEADER 
                bTemp = 0xAA;
                // Frame offsets 0 and 1 hold the markers 0xAA and 0xF0. Every byte in this method
                // is placed the same way: assign Value, then call NextWrite to move on. Dropping
                // one NextWrite would leave the next store on the same slot and shift every later
                // field by one byte, which would break the fixed layout.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;                  //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = 0xF0;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;                  //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Frame offset 2 is written as zero on every report built here.
                bTemp = 0;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;                  //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // 268 is the number of data bytes between the header and the checksum. The writes
                // below add up as follows: 8 identifier and date bytes, 9 part and setup bytes, 20
                // weld string bytes, 10 code bytes, 128 bytes of 32 four-byte values, 10 gas
                // timing bytes, 10 margins, 30 percentages, 9 equipment bytes, 10 name bytes, 10
                // command bytes, 12 float bytes and 2 flag bytes. Adding or removing a field means
                // changing this number too.
                uiCheckSum = 268;
                // The length goes low byte first. 268 is 0x010C, so frame offset 3 gets 0x0C (12)
                // and offset 4 gets 0x01.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)uiCheckSum;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(uiCheckSum >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                //DATA
              
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                
                // Data offset 0, which is frame offset 5, was the product ID just written. This
                // identifier byte is data offset 1. Data offsets named in the comments below count
                // from the product ID, and the frame offset is always five more.
                bTemp = GlobalVariables.NodetPC_WeldRptID;     //PA = 0x21 /XFER_CHILD
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                
                // Date and time take data offsets 2 to 7 in the order month, day, year, second,
                // minute, hour. This is not largest-to-smallest order, so the receiver has to read
                // the fields in this same order. Each value is cut to one byte.
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMonth;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfDay;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The year is sent as an offset from 2000, so 2000 gives 0 and 2255 gives 255. For
                // years outside that span the byte cast keeps only the low 8 bits and the value
                // wraps.
                bTemp = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfSecond;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMinute;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfHour;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                             
                // The part ID fills data offsets 8 and 9, low byte first. When bOperationalMode
                // equals 1 it is sent as 0. Any other mode value sends objCurrentPart.usPartID
                // unchanged.
                if (GlobalVariables.objActiveGeneralTable.bOperationalMode != 1)
                    usTemp = GlobalVariables.objCurrentPart.usPartID;
                else
                    usTemp = 0;
                GlobalVariables.bEthernetSendBuffer.Value = (byte)usTemp;       //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTemp >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // iWorkingWeldNumber fills offsets 10 and 11, low byte first. Only its low 16 bits
                // are sent, so 65537 arrives as 1. A negative number arrives as its
                // two's-complement low bytes.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.iWorkingWeldNumber;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.iWorkingWeldNumber >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Offsets 12 and 13 copy two setting bytes from objActiveGeneralTable unchanged.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objActiveGeneralTable.bSensorEnable;                //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis;       //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The schedule's two delay times are narrowed to one byte each, at offsets 14 and
                // 15. Only the low 8 bits survive, so a delay of 300 arrives as 44 (300 minus
                // 256). The weld mode at offset 16 is already a byte and goes through unchanged.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldSchedule.usWeldStartDelayTime;         //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldSchedule.usWeldEndDelayTime;           //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldSchedule.bWeldMode;                //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                
                // Offsets 17 to 36 carry exactly 20 elements of sWeldString, with no terminator or
                // length byte. A shorter value cannot be padded here: indexing past its end throws
                // before the rest of the frame is written, which leaves a partial frame in the
                // buffer.
                for (int i = 0; i < 20; i++)
                {
                    // The byte cast keeps only the low 8 bits of each character. 'A' (65) arrives
                    // as 65, but a character of 0x0141 arrives as 0x41.
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.sWeldString[i];
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }
                // The codes fill offsets 37 to 46 in this order: process fault (2 bytes), SP
                // process fault (1), SA process fault (2), then the same three for warnings. Each
                // two-byte code goes low byte first. For example, a code of 0x0102 arrives as 0x02
                // and then 0x01.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usProcessFault;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usProcessFault >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPProcessFault;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usSAProcessFault;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usSAProcessFault >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Warnings repeat the fault layout exactly, at offsets 42 to 46, so a receiver can
                // decode both triples with the same routine shifted by five bytes.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usProcessWarning;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usProcessWarning >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPProcessWarning;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objWeldProcess.usSAProcessWarning;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(objWeldProcess.usSAProcessWarning >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Arc duration, at offsets 47 to 50, is stored in uDummy.uiDummy and sent as the
                // holder's byte fields bDummy0 to bDummy3, in that order. Every four-byte value in
                // this method goes the same way, so its byte order on the wire depends on how that
                // holder lays out its fields.
                GlobalVariables.uDummy.uiDummy = objWeldProcess.uiArcDuration;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // uDummy is shared GlobalVariables state, so each value has to be stored just
                // before its four bytes are read, because the next store replaces it. Eight
                // current statistics from sSACurrent fill offsets 51 to 82: average, RMS, local
                // maximum average, local minimum average, peak average, background average, PPS
                // and PW.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalCurrentAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Current RMS at offsets 55 to 58, directly after the average.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalCurrentRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Current local maximum average at 59 to 62, and the local minimum average follows
                // at 63 to 66.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalCurrentLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalCurrentLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Peak current average at 67 to 70, and background current average at 71 to 74.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalPeakCurrentAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalBckgndCurrentAvg;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // PPS at 75 to 78 and PW at 79 to 82 close the current group. Their upper and
                // lower percentages are sent later, at offsets 213 to 216.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalPPS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSACurrent.fGlobalPW;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Seven voltage statistics from sSAVoltage fill offsets 83 to 110, in the same
                // order as current up to the background average. The group then ends with short
                // circuit frequency instead of the PPS and PW pair, so it is one value shorter
                // than the current group.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalVoltageAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Voltage RMS at 87 to 90, then local maximum and minimum averages at 91 to 98.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalVoltageRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalVoltageLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalVoltageLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Peak voltage average at 99 to 102 and background voltage average at 103 to 106.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalPeakVoltageAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalBckgndVoltageAvg;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Short circuit frequency at 107 to 110. Its percentage pair goes at offsets 219
                // and 220.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAVoltage.fGlobalShortCircuitFrequency;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Four power values from sSAGeneral fill offsets 111 to 126: input, input RMS, and
                // the local maximum and minimum averages. Their single percentage pair, PI, sits
                // at offsets 217 and 218.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGlobalPowerInput;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGlobalPowerInputRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGlobalPowerInputLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGlobalPowerInputLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Wire speed from sSAWireSpeed fills offsets 127 to 142. Its second value is the
                // standard deviation, where the current, voltage and power groups send RMS, so the
                // groups are not interchangeable to a reader that decodes by position.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Gas flow from sSAGasFlow fills offsets 143 to 158, in the same average, standard
                // deviation, local maximum, local minimum order as wire speed.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGlobalGasFlowStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGasFlow.fGlobalGasFlowLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The auxiliary sensor group from sSAAuxSensor fills offsets 159 to 174, in the
                // same four-value order. It closes the run of 32 four-byte values that began with
                // arc duration at offset 47.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Widths mix here: the gas peak surge float takes offsets 175 to 178, and its
                // one-byte duration takes 179. After that, the pre-flow average takes 180 to 183
                // and its duration takes 184.
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGasPeakSurge;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite(); 
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAGeneral.bGasPeakSurgeDuration;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.sSAGeneral.fGasPreFlowAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAGeneral.bGasPreFlowDuration;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Ten one-byte margin maxima fill offsets 185 to 194, upper before lower, for
                // current, voltage, wire speed, gas flow and auxiliary sensor in turn.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSACurrent.bCurrentUpperMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSACurrent.bCurrentLowerMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAVoltage.bVoltageUpperMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAVoltage.bVoltageLowerMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAWireSpeed.bWireSpeedUpperMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAWireSpeed.bWireSpeedLowerMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAGasFlow.bGasFlowUpperMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAGasFlow.bGasFlowLowerMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAAuxSensor.bAuxSensorUpperMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.sSAAuxSensor.bAuxSensorLowerMarginMax;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The SP fault percentages fill offsets 195 to 202, upper before lower, for
                // current, voltage, wire speed and gas flow. This group has no auxiliary sensor
                // pair, unlike the SA group that follows.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPCurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPCurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPWireSpeedUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPWireSpeedLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPGasFlowUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPGasFlowLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The SA fault percentages fill offsets 203 to 212, with the same quantities as
                // the SP group plus the auxiliary sensor pair at 211 and 212.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSACurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSACurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAWireSpeedUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAWireSpeedLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAGasFlowUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAGasFlowLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAAuxSensorUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSAAuxSensorLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Upper and lower percentage pairs for PPS, PW, PI and SCF fill offsets 213 to
                // 220, one byte each.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPPSUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPPSLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPWUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPWLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPIUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bPILowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSCFUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSCFLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The background current and voltage percentage pairs fill offsets 221 to 224 and
                // end the 30 percentage bytes.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bBckgndCurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bBckgndCurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bBckgndVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bBckgndVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The weld class ID at offset 225 is taken from the weld at usActiveWeldIndex, not
                // from the weld at usTempIndex whose schedule was used above. The two indexes are
                // read independently, and they pick the same weld only when they are equal.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bWeldClassID;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Eight one-byte equipment and program settings fill offsets 226 to 233, copied
                // from GlobalVariables unchanged.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bTorchID;                 //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWireType;                //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWireSize;                //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWeldProcessID;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bGasIDAxcessE;            //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bAlloyID;                 //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProgramNumber;           //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bEnglishMetricID;         //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Offsets 234 to 243 carry exactly 10 elements of cProgramName, each cut to its
                // low 8 bits, with no terminator or length byte. If the name holds fewer elements,
                // indexing past its end throws.
                for (int i = 0; i < 10; i++)
                {
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.cProgramName[i];      //10 bytes
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }
                // Five command values fill offsets 244 to 253, two bytes each, low byte first,
                // keeping only the low 16 bits. For example, a volts command of 1000 (0x03E8)
                // arrives as 0xE8 and then 0x03, and 65536 would arrive as 0.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiWireWeight;      //2 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiWireWeight >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiVoltsCommand;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiVoltsCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiArcLengthCommand;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiArcLengthCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiWireSpeedCommand;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiWireSpeedCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiInductanceSharpArcCommand;      //2 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiInductanceSharpArcCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Wire diameter (254 to 257), wire density (258 to 261) and wire deposition in
                // grams (262 to 265) go through uDummy like the statistics above. The first two
                // come from GlobalVariables and the third from objWeldProcess.
                GlobalVariables.uDummy.fDummy = GlobalVariables.fWireDiameterAxcessE;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = GlobalVariables.fWireDensityAxcessE;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = objWeldProcess.fWireDepositionbyWeldInGrams;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;      //4 bytes
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The second SP fault and warning bytes fill offsets 266 and 267, completing the
                // 268 data bytes announced in the header.
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPProcessFault2;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objWeldProcess.bSPProcessWarning2;      //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                
                //Checksum
                bTemp = (byte)Checksum(iTempIndex, uiCheckSum);
                // Checksum receives the frame's start index and the data length 268. Only the low
                // 8 bits of its result are sent, as the single checksum byte at frame offset 273.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp; //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // 0x55 closes the frame at offset 274, for 275 bytes in total. Checksum runs
                // before this byte is stored, so the trailer's value cannot affect it.
                bTemp = 0x55;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;  //1 byte
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }
        }
    }
}
