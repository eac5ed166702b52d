/*
 * Serializes one finished weld joint into a single report frame in the shared Ethernet send
 * buffer, but only while the connection status is connected_complete. BuildJointReport draws on
 * three sources: the JointClass passed in (fault and warning bits, sensor statistics, margins and
 * fault percentages), the weld and schedule chosen by usTempIndex in the current part, and many
 * GlobalVariables fields (clock, mode, torch, wire and command values). Each byte is written the
 * same way: set bEthernetSendBuffer.Value, then call NextWrite to advance the write index, so the
 * order of the statements alone defines the layout. The frame is 0xAA 0xF0, message ID 0, a
 * two-byte length of 268, the 268 data bytes, one checksum byte from Checksum and a 0x55
 * terminator, 275 bytes in all.
 */
using System;
using System.Net.Sockets;

namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /// <summary>
        /// This function buils the weld report
        /// The length of this packet is 268 bytes - 0x010C 
        /// </summary>
        public void BuildJointReport(JointClass objJoint, ushort usTempIndex)
        {
            // iStartIndex keeps the write index where the frame starts, and iDataLength keeps the
            // data length. Both are passed to Checksum at the end, so neither may be reused for
            // anything else in between.
            int iStartIndex;
            // Set once, at the length field, and never changed afterwards; its value must equal
            // the number of data bytes actually written between the length field and the checksum,
            // which by count of the writes below is exactly 268.
            int iDataLength;
            // Scratch byte shared by most single-byte fields; each assignment is copied into Value
            // on the very next line, so no field depends on what an earlier field left in it.
            byte bTemp;
            // Holds the workpart number, which is either the current part ID or 0 depending on the
            // operational mode, until it is split into its low and high bytes.
            UInt16 usTemp;
            // The clock is read only once per call, and that one reading is handed to
            // CheckSystemTime; the timestamp bytes further down are not taken from Now but from
            // dtDateTime's LastCorrectValueOf properties.
            System.DateTime Now = System.DateTime.Now;
            // Runs before any timestamp byte is read, and even when no frame is built, so whatever
            // dtDateTime records from this reading is already in place by the time the month, day,
            // year and time fields are copied.
            GlobalVariables.dtDateTime.CheckSystemTime(Now);

            // This counter is incremented on every call, whether or not the connection check below
            // passes and whether or not any bytes are written.
            GlobalVariables.iGlobalTemp1++;
            // Any status other than connected_complete skips the whole body: nothing is written,
            // the buffer's write index is left where it was, and this method keeps no copy of the
            // joint to send later.
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                WeldSchedule CurrentWeldSchedule = new WeldSchedule();
                // The delay and mode bytes come from the first schedule of the weld at
                // usTempIndex, so usTempIndex must be a valid index into lWeldList and that weld's
                // lScheduleList must hold at least one entry, or this line throws before any byte
                // is written.
                CurrentWeldSchedule = GlobalVariables.objCurrentPart.lWeldList[usTempIndex].lScheduleList[0];

                // Taken before the first header byte so Checksum is told where this frame begins
                // in the buffer; moving this line below any of the writes would shift the start
                // position passed to Checksum by one per moved write.
                iStartIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

                // Bytes 1 and 2 for Packet Identifier = 0xAAF0 
                bTemp = 0xAA;
                // The packet identifier goes out high byte first, 0xAA and then 0xF0, which is the
                // opposite order from the length field and every other multi-byte integer in the
                // frame, all of which are written low byte first.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Second identifier byte; together with 0xAA it fills frame bytes 1 and 2, ahead
                // of the message ID and the two length bytes.
                bTemp = 0xF0;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Byte 3 for Message ID
                bTemp = 0x00;
                // The message ID is the constant 0 for every frame built here; it takes frame byte
                // 3, so the data section always starts at frame byte 6.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Tally of the data writes below: 37 bytes up to and including the weld name, 14
                // bytes of fault, warning and arc time, 124 bytes of sensor floats, 10 of gas
                // features, 10 of margins, 30 of fault percentages, 9 single-byte settings, 10 of
                // program name, 10 of command words, 12 of wire and deposition floats, and 2
                // status bytes, which sums to 268. Adding, removing or resizing a field means
                // changing this value too, since it is both sent and passed to Checksum.
                iDataLength = 268; //  268 == 0x010C; total data bytes
                // Low byte of the length first: (byte)268 keeps only the low 8 bits, 268 - 256 =
                // 12 = 0x0C, so frame byte 4 is 0x0C.
                bTemp = (byte)iDataLength;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Shifting right by 8 gives 268 >> 8 = 1, so frame byte 5 is 0x01 and the length
                // reads as 0x010C when reassembled low byte first.
                bTemp = (byte)(iDataLength >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // 268 Bytes of data is below

                // 1 Byte for Product ID
                bTemp = GlobalVariables.bProductID;
                // Data byte 1 (frame byte 6): the product ID is copied as-is from
                // GlobalVariables.bProductID.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Format ID ( Fixed to 57 )
                bTemp = 57;
                // Data byte 2 is always the constant 57, independent of any global or joint state.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for month
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMonth;
                // The six timestamp bytes occupy data bytes 3 to 8 in the order month, day, year,
                // seconds, minutes, hours; seconds come before minutes and hours, so a reader must
                // follow this order rather than a usual clock order.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for day
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfDay;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for year (2 digits)
                bTemp = (byte)(GlobalVariables.dtDateTime.LastCorrectValueOfYear - 2000); 
                // A year of 2000 + n is sent as n, and the cast to byte keeps only the low 8 bits
                // of that difference, so only n from 0 to 255 comes through unchanged.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for seconds
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfSecond;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for minutes
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfMinute;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for hours
                bTemp = (byte)GlobalVariables.dtDateTime.LastCorrectValueOfHour;
                // Hours close the timestamp at data byte 8; like the other time fields it is cast
                // to byte from the LastCorrectValueOf property.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 2 Bytes for Workpart
                if (GlobalVariables.objActiveGeneralTable.bOperationalMode != (byte)eOperationalMode.SAFeatureMode)
                {
                    // In every operational mode other than SAFeatureMode the current part's ID
                    // fills data bytes 9 and 10.
                    usTemp = GlobalVariables.objCurrentPart.usPartID;
                }
                else
                {
                    // In SAFeatureMode both workpart bytes are sent as zero instead of a part ID.
                    usTemp = 0;
                }
                // Low byte first: a part ID of 0x1234 is written as 0x34 at data byte 9 and 0x12
                // at data byte 10. The same split is used below for the weld number, the fault and
                // warning words and the five command values.
                bTemp = (byte)usTemp;
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The high byte is bits 8 to 15 of usTemp; with a 16-bit value nothing is lost
                // across the two bytes.
                bTemp = (byte)(usTemp >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 2 bytes for Weld #
                bTemp = (byte)GlobalVariables.iWorkingWeldNumber;
                // The weld number comes from the global iWorkingWeldNumber, not from usTempIndex,
                // and fills data bytes 11 and 12; the two bytes carry bits 0 to 15 only, so any
                // higher bits are not sent.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Bits 8 to 15 of the weld number; the cast drops everything above them after the
                // shift.
                bTemp = (byte)(GlobalVariables.iWorkingWeldNumber >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 byte for Sensor Options - Weld SenseAR enabled or disabled
                bTemp = GlobalVariables.objActiveGeneralTable.bSensorEnable;
                // Data byte 13: the sensor enable byte is copied unchanged from the active general
                // table.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // 1 byte for SenseAR Analysis
                bTemp = GlobalVariables.objActiveGeneralTable.bGlobalDisableAnalysis;
                // Data byte 14: the global disable-analysis byte, also copied unchanged from the
                // active general table.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for WeldStart Delay Time
                bTemp = (byte)CurrentWeldSchedule.usWeldStartDelayTime;
                // The delay times are cut to their low 8 bits: a start delay of 300 would go out
                // as 44 (300 - 256), so only values 0 to 255 arrive unchanged at data byte 15.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // 1 Byte for WeldEnd Delay Time
                bTemp = (byte)CurrentWeldSchedule.usWeldEndDelayTime;
                // The end delay fills data byte 16 and is truncated to its low 8 bits the same way
                // as the start delay.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Weld Mode
                bTemp = CurrentWeldSchedule.bWeldMode;
                // Data byte 17: the weld mode byte is copied straight from the same first
                // schedule, with no conversion.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //20 bytes - Weld Number Name
                for (int iLoopCntr = 0; iLoopCntr < 20; iLoopCntr++)
                {
                    // Exactly 20 entries of sWeldName are read whatever its length, giving a
                    // fixed-width name at data bytes 18 to 37; each entry is cast to byte, which
                    // keeps only its low 8 bits.
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.objCurrentPart.lWeldList[usTempIndex].sWeldName[iLoopCntr];
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }

                // 2 Bytes for ProcessFaultBits
                bTemp = (byte)objJoint.usProcessFault;
                // The fault group is five bytes, data bytes 38 to 42: a two-byte process fault
                // word low byte first, one sensor process fault byte, then a two-byte SenseAR
                // fault word.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)(objJoint.usProcessFault >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Sensor Process Fault Bits
                bTemp = objJoint.bSPProcessFault;
                // This sensor fault value is already a byte, so it is written as-is without a
                // shift or cast.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 2 Bytes for SenseAR Process Fault Bits
                bTemp = (byte)objJoint.usSAProcessFault;
                // The SenseAR fault word follows the same low-then-high split, landing at data
                // bytes 41 and 42.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)(objJoint.usSAProcessFault >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                //Process Warning Bits - total 5 bytes
                // 2 Bytes for ProcessWarningBits
                bTemp = (byte)objJoint.usProcessWarning;
                // The warning group mirrors the fault group field for field (two bytes, one byte,
                // two bytes), filling data bytes 43 to 47.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)(objJoint.usProcessWarning >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Sensor Warning Bits
                bTemp = objJoint.bSPProcessWarning;
                // Single-byte sensor warning at data byte 45, written as-is.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // 2 Bytes for SenseAR Warning Bits
                bTemp = (byte)objJoint.usSAProcessWarning;
                // SenseAR warning word at data bytes 46 and 47, low byte first.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bTemp = (byte)(objJoint.usSAProcessWarning >> 8);
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 4 Bytes for Arc Time
                GlobalVariables.uDummy.uiDummy = objJoint.iArcTime;
                // The arc time goes through the uiDummy view of the shared uDummy, whose four byte
                // fields are then written bDummy0 first, at data bytes 48 to 51. uDummy is one
                // global reused for every four-byte field in this method, so each value must be
                // read out in full before the next assignment overwrites it.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Last arc time byte; the next statement reassigns uDummy, this time through
                // fDummy.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Sensor Features - PLEASE ENSURE THE ORDER
                // Current
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalCurrentAverage;
                // Every sensor statistic from here on is a float sent as four bytes through fDummy
                // and bDummy0 to bDummy3. No tag or field ID is written with any value, so the
                // receiver can tell them apart only by position, which is why reordering these
                // blocks changes the meaning of the frame.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Current RMS is the second of the eight current floats, at data bytes 56 to 59.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalCurrentRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Local maximum average of the current follows at data bytes 60 to 63.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalCurrentLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Local minimum average of the current, data bytes 64 to 67.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalCurrentLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Peak current average, data bytes 68 to 71.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalPeakCurrentAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Background current average, data bytes 72 to 75.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalBckgndCurrentAvg;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The PPS and PW values are taken from sSACurrent and sit at the end of the
                // current group, which makes that group eight floats (32 bytes, data bytes 52 to
                // 83) instead of six.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalPPS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // PW closes the current group at data bytes 80 to 83; the voltage group begins at
                // data byte 84.
                GlobalVariables.uDummy.fDummy = objJoint.sSACurrent.fGlobalPW;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();



                // Voltage
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalVoltageAverage;
                // The voltage group is seven floats, 28 bytes at data bytes 84 to 111: average,
                // RMS, local maximum and minimum averages, peak, background and short-circuit
                // frequency.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Voltage RMS, data bytes 88 to 91.
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalVoltageRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Local maximum average of the voltage, data bytes 92 to 95.
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalVoltageLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalVoltageLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Peak voltage average, data bytes 100 to 103.
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalPeakVoltageAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Background voltage average, data bytes 104 to 107.
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalBckgndVoltageAvg;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The short-circuit frequency comes from sSAVoltage and is the last voltage float,
                // at data bytes 108 to 111.
                GlobalVariables.uDummy.fDummy = objJoint.sSAVoltage.fGlobalShortCircuitFrequency;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The four power input floats come from sSAGeneral rather than sSAVoltage and fill
                // data bytes 112 to 127: value, RMS, local maximum average and local minimum
                // average.
                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGlobalPowerInput;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Power input RMS, data bytes 116 to 119.
                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGlobalPowerInputRMS;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGlobalPowerInputLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGlobalPowerInputLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // WireSpeed
                GlobalVariables.uDummy.fDummy = objJoint.sSAWireSpeed.fGlobalWireSpeedAverage;
                // Wire speed, gas flow and aux sensor each send four floats (16 bytes) in the same
                // order: average, standard deviation, local maximum average and local minimum
                // average. Wire speed takes data bytes 128 to 143.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The second wire speed value is a standard deviation, not an RMS as in the
                // current, voltage and power groups.
                GlobalVariables.uDummy.fDummy = objJoint.sSAWireSpeed.fGlobalWireSpeedStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAWireSpeed.fGlobalWireSpeedLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAWireSpeed.fGlobalWireSpeedLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Gas Flow
                GlobalVariables.uDummy.fDummy = objJoint.sSAGasFlow.fGlobalGasFlowAverage;
                // Gas flow uses the same four-float shape as wire speed, at data bytes 144 to 159.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAGasFlow.fGlobalGasFlowStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAGasFlow.fGlobalGasFlowLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAGasFlow.fGlobalGasFlowLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Aux Sensor
                GlobalVariables.uDummy.fDummy = objJoint.sSAAuxSensor.fGlobalAuxSensorAverage;
                // Aux sensor floats fill data bytes 160 to 175, completing the 124 bytes of sensor
                // floats.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAAuxSensor.fGlobalAuxSensorStandardDeviation;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAAuxSensor.fGlobalAuxSensorLocalMaximumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.uDummy.fDummy = objJoint.sSAAuxSensor.fGlobalAuxSensorLocalMinimumAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Gas features
                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGasPeakSurge;
                // Each gas feature is a float followed by a one-byte duration, 5 bytes per feature
                // and 10 in total, data bytes 176 to 185.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The duration is already a byte and is written directly, not through uDummy,
                // right after the four surge bytes.
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAGeneral.bGasPeakSurgeDuration;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Pre-flow average is the second gas feature, at data bytes 181 to 184, followed
                // by its duration at data byte 185.
                GlobalVariables.uDummy.fDummy = objJoint.sSAGeneral.fGasPreFlowAverage;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Pre-flow duration, written directly like the surge duration.
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAGeneral.bGasPreFlowDuration;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Margins
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSACurrent.bCurrentUpperMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSACurrent.bCurrentLowerMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Margins are already bytes and are sent uncast, upper then lower for each signal,
                // in the order current, voltage, wire speed, gas flow and aux sensor: 10 bytes,
                // data bytes 186 to 195.
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAVoltage.bVoltageUpperMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAVoltage.bVoltageLowerMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAWireSpeed.bWireSpeedUpperMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAWireSpeed.bWireSpeedLowerMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAGasFlow.bGasFlowUpperMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAGasFlow.bGasFlowLowerMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Aux sensor margins are the last pair, data bytes 194 and 195.
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAAuxSensor.bAuxSensorUpperMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.sSAAuxSensor.bAuxSensorLowerMarginMax;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Sensor Performance
                // Current
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPCurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Fault percentages are floats cast to byte: the fractional part is dropped, so
                // 12.7 goes out as 12, and the byte holds only 0 to 255. Every pair from here on
                // puts the upper percentage before the lower one.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPCurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Voltage
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Sensor Performance covers only current, voltage, wire speed and gas flow, with
                // no aux sensor pair, so the group is 8 bytes, data bytes 196 to 203.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // WireSpeed
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPWireSpeedUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Wire speed Sensor Performance pair, data bytes 200 and 201.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPWireSpeedLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Gas Flow
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPGasFlowUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Gas flow lower percentage ends the Sensor Performance group at data byte 203.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSPGasFlowLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Sensor Analysis
                // Current
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSACurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The Sensor Analysis group starts at data byte 204 and, unlike Sensor
                // Performance, ends with an aux sensor pair, giving 10 bytes, data bytes 204 to
                // 213.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSACurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Voltage
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // WireSpeed
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAWireSpeedUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Wire speed Sensor Analysis pair, data bytes 208 and 209.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAWireSpeedLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // Gas Flow
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAGasFlowUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAGasFlowLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // Aux Sensor
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAAuxSensorUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Aux sensor lower percentage is data byte 213, the last Sensor Analysis byte.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSAAuxSensorLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // Additinal Analysis Features
                // 1. PPS

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPPSUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The additional analysis group is six upper/lower pairs (PPS, PW, PI, SCF,
                // background current, background voltage), 12 bytes at data bytes 214 to 225,
                // truncated to bytes like the groups above.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPPSLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 2. PW

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPWUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPWLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // 3. PI

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPIUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // PI pair, data bytes 218 and 219.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fPILowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 4. SCF

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSCFUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // SCF pair, data bytes 220 and 221.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fSCFLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 5. Background Current
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fBckgndCurrentUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Background current pair, data bytes 222 and 223.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fBckgndCurrentLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 6. Background Voltage

                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fBckgndVoltageUpperFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Background voltage lower percentage, data byte 225, ends the additional analysis
                // group.
                GlobalVariables.bEthernetSendBuffer.Value = (byte)objJoint.fBckgndVoltageLowerFaultPercent;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'WC Class ID
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].bWeldClassID;
                // The class ID just placed in Value comes from the weld at
                // GlobalVariables.usActiveWeldIndex, not the weld at usTempIndex used for the name
                // and schedule, so the two come from the same weld only when those indices are
                // equal. It is data byte 226.
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Torch ID
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bTorchID;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'WireType and Size
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWireType;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Wire type and size, data bytes 228 and 229, both taken from globals rather than
                // from the joint.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWireSize;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'1 byte for Weld Process ID
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bWeldProcessID;
                // From the class ID to the end of the command values, every byte comes from
                // GlobalVariables or the current part rather than from objJoint; the weld process
                // ID is data byte 230.
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'GasID
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bGasIDAxcessE;
                // Gas ID at data byte 231, copied from GlobalVariables.bGasIDAxcessE as-is.
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Alloy Code
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bAlloyID;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'programID and ProgramName
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProgramNumber;
                // Program number at data byte 233, just after the alloy code at 232.
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The English/metric ID sits between the program number and the program name, at
                // data byte 234.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bEnglishMetricID;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'10 bytes - Program Name
                for (int iLoopCntr = 0; iLoopCntr < 10; iLoopCntr++)
                {
                    // Exactly 10 entries of cProgramName are read whatever its length, filling
                    // data bytes 235 to 244, each cast to byte so only its low 8 bits are kept.
                    GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.cProgramName[iLoopCntr];
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }

                //'Wire Weight
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiWireWeight;
                // Wire weight and the four command values that follow are 16-bit fields sent low
                // byte first, 10 bytes in total at data bytes 245 to 254; any bits above 15 are
                // not sent.
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiWireWeight >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Volts Command
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiVoltsCommand;
                // Volts command, data bytes 247 and 248.
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiVoltsCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Arc Length Command
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiArcLengthCommand;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiArcLengthCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Wire Speed Command
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiWireSpeedCommand;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiWireSpeedCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Inductance
                GlobalVariables.bEthernetSendBuffer.Value = (byte)GlobalVariables.uiInductanceSharpArcCommand;
                // Inductance command, data bytes 253 and 254, the last of the 16-bit values.
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.uiInductanceSharpArcCommand >> 8);
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Wire dia, density
                GlobalVariables.uDummy.fDummy = GlobalVariables.fWireDiameterAxcessE;
                // Wire diameter and wire density are floats sent through uDummy, 8 bytes at data
                // bytes 255 to 262.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // Wire density reuses uDummy immediately after the diameter bytes have been
                // written, data bytes 259 to 262.
                GlobalVariables.uDummy.fDummy = GlobalVariables.fWireDensityAxcessE;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                //'Deposition in grams
                GlobalVariables.uDummy.fDummy = objJoint.fDepositionInGrams;
                // Deposition in grams is the last float and comes from the joint, data bytes 263
                // to 266.
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();


                // 2nd DWORD status bytes
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.bSPProcessFault2;
                // These two status bytes are data bytes 267 and 268, which brings the count of
                // written data bytes to exactly iDataLength.
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = objJoint.bSPProcessWarning2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Checksum
                bTemp = (byte)(Checksum(iStartIndex, iDataLength));
                // Called only after every data byte is in the buffer, with the frame start index
                // and the data length; its result is cut to one byte and becomes frame byte 274,
                // so it must stay between the last data byte and the terminator.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // 1 Byte for Packet Terminator = 0x55 
                bTemp = 0x55;
                // The terminator is frame byte 275; by the end, NextWrite has been called 275
                // times since iStartIndex was recorded.
                GlobalVariables.bEthernetSendBuffer.Value = bTemp;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

            }
        }
    }
}
