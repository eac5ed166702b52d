/*
 * Serializes one weld's monitoring configuration into the shared Ethernet send buffer as a single
 * framed message. The caller picks a part and a weld by their positions in
 * GlobalVariables.lActivePartList, and the method reads that weld and its first schedule. Each
 * byte is appended by setting the buffer's Value and then calling NextWrite. The frame is a header
 * (two start bytes, a type byte and a 16-bit length), then a payload of single bytes,
 * little-endian 16-bit integers and floats split through the shared GlobalVariables.uDummy scratch
 * value, then a checksum byte and a closing byte. Part of the payload depends on whether the
 * schedule's weld mode is GMAW, and nothing is transmitted here: anything that sends the buffer
 * has to run after this method returns.
 */
using System.Data.Common;
using System.Data.SqlClient;

namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        /// <summary>
        /// Appends the configuration frame for the weld at position usTempWeldID of the part at
        /// position usTempPartID. Both arguments are list positions, not the IDs carried in the
        /// message; the IDs are read from the entries themselves. If a position is outside its
        /// list, or the weld has no schedule at index 0, the lookup throws partway through, after
        /// the header and the first payload bytes are already in the buffer and the write index has
        /// moved. Only schedule 0 of the weld is ever read.
        /// </summary>
        public void BuildWeldConfigUpload(
            ushort usTempPartID,
            ushort usTempWeldID)
        {
            // i is the counter for both six-byte repeat loops in the GMAW branch.
            int i;
            // Write index of the frame's first start byte, handed to Checksum together with the
            // declared length.
            int iStart;
            // Declared payload length, written into the header and also passed to Checksum. It is
            // a constant, not a count of the bytes this method actually writes.
            int iCartridgeLength;
            // Only the low byte of Checksum's result is kept here.
            byte bChecksumValue;
            // Scratch for 16-bit values that are split into a low byte and a high byte.
            ushort usDummyValue;
            // General one-byte scratch. In the GMAW branch its last value is reused by the repeat
            // loops, so the order of assignments to it matters there.
            byte bDummyValue;

            //1: Header
            //1.1: Start pattern
            iStart = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
            // iStart is captured before this first write, so it indexes the 0xAA byte. The bytes
            // 0xAA and 0xF0 open every frame built here.
            bDummyValue = 0xAA;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // Every byte is written in two steps: assign Value at the current write index, then
            // call NextWrite to advance. If NextWrite is skipped, the next assignment overwrites
            // this byte and every later field shifts by one position.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = 0xF0;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // With the second start byte written, the write index now points at the type byte.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //1.2. Software Cartridge type (Future use)
            bDummyValue = 0;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // The type byte is always written as 0 here.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //1.3. Cartridge length
            iCartridgeLength = 224;
            // The length goes out low byte first. 224 is 0x00E0, so the bytes are 0xE0 and then
            // 0x00. The same low-then-high order is used for every 16-bit field below.
            GlobalVariables.bEthernetSendBuffer.Value = (byte) iCartridgeLength;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (iCartridgeLength >> 8);
            // The five header bytes end here, and the payload counted by the declared length
            // begins with the next byte.
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            //1  Product ID (P3)
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            // The product ID is copied from global state, not from the part or the weld.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //2 Weld Font Number
            GlobalVariables.bEthernetSendBuffer.Value = 0x20;
            // 0x20 is a fixed byte, not read from the weld or the schedule.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //3
            GlobalVariables.bEthernetSendBuffer.Value =
                GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID].lScheduleList[0].
                    bWeldFileNumber;
            // The weld file number comes from schedule 0, the same schedule that supplies every
            // schedule field written below.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //4
            ushort usPartID = GlobalVariables.lActivePartList[usTempPartID].usPartID;
            // The part's own usPartID goes on the wire, not the usTempPartID position. For
            // example, ID 0x1234 is written as 0x34 and then 0x12.
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usPartID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usPartID >> 8);
            // The part ID takes two payload bytes, so with the three single bytes before it the
            // weld ID starts at payload offset 5.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //5
            ushort usWeldID = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID].usWeldID;
            // Likewise the weld's usWeldID is sent, not the usTempWeldID position, again low byte
            // first.
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usWeldID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usWeldID >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //6            
            Weld wld = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID];
            // wld holds the selected weld and supplies the weld-level fields here and further
            // down, including the test enable, duration and deposition limits, class, number and
            // name.
            bDummyValue = wld.bGeneralWeldOptions;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // At this point the payload holds 8 bytes: product ID, the fixed byte, file number,
            // part ID, weld ID and general options.
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            //8, (BOTH)
            WeldSchedule sched = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID].lScheduleList[0];
            // sched holds schedule 0 of the weld and supplies the schedule fields through to the
            // end of the frame. The three fault percentages go out in SP, SA, NGA order.
            bDummyValue = sched.bFaultPercentageSP;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // One byte each, so values above 255 cannot occur in these fields.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //11. (SPOT)
            bDummyValue = sched.bFaultPercentageSA;
            // The SA fault percentage is written in the same one-byte form.
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The NGA fault byte is assigned here, and the NextWrite after the next comment
            // completes it.
            bDummyValue = sched.bFaultPercentageNGA;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            //13, (BOTH)
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Warning percentages follow in the same SP, SA, NGA order as the fault percentages,
            // one byte each.
            bDummyValue = sched.bWarningPercentageSP;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //16, (SPOT)
            bDummyValue = sched.bWarningPercentageSA;
            // The SA warning byte is written in the same one-byte form.
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bWarningPercentageNGA;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            // The payload now holds 14 bytes.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //19. Weld start delay time
            GlobalVariables.bEthernetSendBuffer.Value = (byte) sched.usWeldStartDelayTime;
            // The delay times are cast to byte, which keeps only the low 8 bits: a delay of 300 is
            // sent as 44 (300 − 256). Each delay takes exactly one byte.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //20, (BOTH)
            GlobalVariables.bEthernetSendBuffer.Value = (byte) sched.usWeldEndDelayTime;
            // The end delay is truncated the same way as the start delay.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //21. Weld mode
            bDummyValue = sched.bWeldMode;
            // The weld mode byte is sent here and, further down, it also decides which limit
            // layout follows, through sched.IsGMAW(sched.bWeldMode).
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //22
            GlobalVariables.bEthernetSendBuffer.Value = sched.bSPEnable;
            // SP enable comes from the schedule, while test enable just below comes from the weld
            // itself.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //23
            GlobalVariables.bEthernetSendBuffer.Value = wld.bTestEnable;
            // The payload is now 19 bytes long, and the next two bytes are packed bit fields.
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //24, (SA)
            bDummyValue = (byte) ((sched.bSAFeatureEnable << 5) & 0x60);
            // Byte 24 packs two fields. Bits 0 to 4 hold the low five bits of bSASensorEnable,
            // bits 5 and 6 hold bits 0 and 1 of bSAFeatureEnable, and bit 7 stays clear. For
            // example, feature 3 and sensor 21 give (3 << 5) & 0x60 = 0x60 and 21 & 0x1F = 0x15,
            // so 0x75 is written.
            byte bDummyValue2 = (byte) ((sched.bSASensorEnable) & 0x1F);
            bDummyValue = (byte) (bDummyValue | bDummyValue2);
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //25, (SA, SASF, NGA)
            bDummyValue = (byte) (sched.bSAFeatureEnable >> 2);
            // Byte 25 takes the remaining bits. bSAFeatureEnable shifted right by two moves its
            // bits from 2 upward into the low bits. bNGAEnable is shifted left by two with no
            // mask. Bits 5 and 6 of bSASensorEnable move to bits 6 and 7. For example, feature
            // 0x0C, NGA 1 and sensor 0x60 give 0x03 | 0x04 | 0xC0 = 0xC7. Bits that land in the
            // same position are ORed together, and the cast keeps the low 8 bits.
            bDummyValue2 = (byte) (((sched.bNGAEnable << 2)) | ((sched.bSASensorEnable << 1) & 0xC0));
            bDummyValue = (byte) (bDummyValue | bDummyValue2);
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //26, (BOTH)
            GlobalVariables.uDummy.fDummy = sched.fSPCurrentUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SP lower current limit, followed by the SP voltage, wire speed and gas flow pairs,
            // each upper before lower: eight floats, 32 bytes in all.
            GlobalVariables.uDummy.fDummy = sched.fSPCurrentLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SP voltage upper limit, written with the same four-byte split.
            GlobalVariables.uDummy.fDummy = sched.fSPVoltageUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SP voltage lower limit.
            GlobalVariables.uDummy.fDummy = sched.fSPVoltageLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SP wire speed pair, upper first.
            GlobalVariables.uDummy.fDummy = sched.fSPWireSpeedUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fSPWireSpeedLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SP gas flow pair, upper first. After the lower limit the payload holds 53 bytes.
            GlobalVariables.uDummy.fDummy = sched.fSPGasFlowUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fSPGasFlowLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The duration limits are floats cast to ushort, which drops the fraction: 12.7
            // becomes 12 and is written as 0x0C, 0x00. The order here is lower before upper, the
            // reverse of the float pairs above.
            usDummyValue = (ushort) wld.fDurationLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usDummyValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // After the upper duration limit, the payload holds 57 bytes, and that layout is the
            // same for every weld mode.
            usDummyValue = (ushort) wld.fDurationUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usDummyValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The block chosen here follows those 57 bytes, so the offsets of every later field
            // depend on the branch taken. The GMAW branch writes 32 bytes: for current and then
            // for voltage, an upper float, its margin byte, a lower float, its margin byte and six
            // repeated bytes. The other branch writes six floats, 24 bytes, with no margin bytes.
            if (sched.IsGMAW(sched.bWeldMode))
            {
                // Current limits come from the sCurrentGMAW member of uGMAW_PGMAW1. The other
                // branch reads sCurrentPGMAW from the same field.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Each GMAW limit float is followed by its one-byte margin.
                bDummyValue = sched.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin;
                GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Lower current limit, then its margin byte.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bDummyValue = sched.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin;
                GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // The loop writes bDummyValue six more times. At this point it still holds the
                // lower current limit margin, so that byte appears seven times in a row. Assigning
                // anything else to bDummyValue before the loop would change what these six bytes
                // carry.
                for (i = 0; i < 6; i++)
                {
                    GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }

                // Voltage limits follow the same pattern, taken from uGMAW_PGMAW2.sVoltageGMAW:
                // upper float, margin, lower float, margin.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bDummyValue = sched.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin;
                GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Lower voltage limit, then its margin byte.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                bDummyValue = sched.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin;
                GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // As with current, this loop repeats the lower voltage margin held in bDummyValue
                // six times, and reuses i.
                for (i = 0; i < 6; i++)
                {
                    GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                    GlobalVariables.bEthernetSendBuffer.NextWrite();
                }
            }
            else //ITS PGMAW
            {
                // In this branch the current part holds the average peak current upper and lower
                // limits, then the PPS upper and lower limits, all from
                // uGMAW_PGMAW1.sCurrentPGMAW, with no margin bytes.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // Average peak current lower limit.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // PPS limits, upper then lower.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();

                // The voltage part takes the average peak voltage limits and then the PW limits
                // from uGMAW_PGMAW2.sVoltagePGMAW, each upper before lower. That makes six floats
                // for this branch.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                // PW limits, upper then lower.
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.uDummy.fDummy = sched.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit;
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
                GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // From here on the layout is the same for both modes. Average background current
            // limits, upper then lower.
            GlobalVariables.uDummy.fDummy = sched.fAverageBckgndCurrentUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Background current lower limit.
            GlobalVariables.uDummy.fDummy = sched.fAverageBckgndCurrentLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Background voltage limits, upper then lower. These have no margin bytes, unlike the
            // wire speed, gas flow and aux sensor limits that follow.
            GlobalVariables.uDummy.fDummy = sched.fAverageBckgndVoltageUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fAverageBckgndVoltageLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Wire speed, gas flow and aux sensor each take 10 bytes: upper float, upper margin
            // byte, lower float, lower margin byte.
            GlobalVariables.uDummy.fDummy = sched.fWireSpeedUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bWireSpeedUpperLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Wire speed lower limit, followed by its margin byte.
            GlobalVariables.uDummy.fDummy = sched.fWireSpeedLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bWireSpeedLowerLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Gas flow block, in the same 10-byte pattern.
            GlobalVariables.uDummy.fDummy = sched.fGasFlowUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bGasFlowUpperLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Gas flow lower limit and then its margin.
            GlobalVariables.uDummy.fDummy = sched.fGasFlowLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bGasFlowLowerLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Aux sensor block, in the same 10-byte pattern.
            GlobalVariables.uDummy.fDummy = sched.fAuxSensorUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bAuxSensorUpperLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Aux sensor lower limit and then its margin.
            GlobalVariables.uDummy.fDummy = sched.fAuxSensorLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            bDummyValue = sched.bAuxSensorLowerLimitMargin;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // PI and SCF limits are plain upper and lower float pairs, 16 bytes, with no margins.
            GlobalVariables.uDummy.fDummy = sched.fPIUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fPILowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // SCF limits, upper then lower.
            GlobalVariables.uDummy.fDummy = sched.fSCFUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fSCFLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Five zero bytes sit between the SCF limits and the arc stability limits. Adding or
            // removing one shifts the arc limits and everything after them by that many positions.
            GlobalVariables.bEthernetSendBuffer.Value = 0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = 0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Arc stability, disturbance, variation and inconsistency limits follow as upper and
            // lower float pairs, 32 bytes in all.
            GlobalVariables.uDummy.fDummy = sched.fArcStabilityUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fArcStabilityLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Arc disturbance limits, upper then lower.
            GlobalVariables.uDummy.fDummy = sched.fArcDisturbanceUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            GlobalVariables.uDummy.fDummy = sched.fArcDisturbanceLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Arc variation limits, upper then lower.
            GlobalVariables.uDummy.fDummy = sched.fArcVariationUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fArcVariationLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Arc inconsistency limits, upper then lower.
            GlobalVariables.uDummy.fDummy = sched.fArcInconsistencyUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.uDummy.fDummy = sched.fArcInconsistencyLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The contributor counts are ints cast to ushort, which keeps the low 16 bits. For
            // example, 70000 would go out as 4464, which is 0x1170, written as 0x70 and then 0x11.
            usDummyValue = (ushort) sched.iArcDisturbanceContributors;
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usDummyValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The inconsistency contributor count is truncated and written the same way, low byte
            // first.
            usDummyValue = (ushort) sched.iArcInconsistencyContributors;
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usDummyValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The weld class byte and the weld number come from the weld, not from the schedule.
            bDummyValue = wld.bWeldClassID;
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // The weld number is already a ushort, so no truncation happens; it is written low
            // byte first.
            usDummyValue = wld.usWeldNumber;
            GlobalVariables.bEthernetSendBuffer.Value = (byte) usDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = (byte) (usDummyValue >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Exactly 20 name bytes are written whatever the name's length, so sWeldName must have
            // at least 20 elements, or the index throws with part of the frame already written.
            // Each element is cast to byte, which keeps only its low 8 bits.
            for (int j = 0; j < 20; j++)
            {
                bDummyValue = (byte) wld.sWeldName[j];
                GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }
            //Deposition Limits
            GlobalVariables.uDummy.fDummy = wld.fDepositionLowerLimit;
            // Deposition limits are written lower then upper, like the duration limits and unlike
            // most float pairs.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            // Deposition upper limit, the last float in the payload.
            GlobalVariables.uDummy.fDummy = wld.fDepositionUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // bFalseArcTime is the last payload byte, and the checksum follows directly after it.
            GlobalVariables.bEthernetSendBuffer.Value = sched.bFalseArcTime;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            //2: Checksum
            bChecksumValue = (byte) Checksum(iStart, iCartridgeLength);
            // Checksum receives the frame's start index and the declared length 224, and its
            // result is truncated to a byte. It is called only after every payload byte is in the
            // buffer, and the checksum byte and end byte are written after it.
            GlobalVariables.bEthernetSendBuffer.Value = bChecksumValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            //3: End Pattern
            bDummyValue = 0x55;
            // 0x55 closes the frame. After this NextWrite, the write index sits just past the
            // frame and is ready for whatever is written next.
            GlobalVariables.bEthernetSendBuffer.Value = bDummyValue;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }
    }
}
