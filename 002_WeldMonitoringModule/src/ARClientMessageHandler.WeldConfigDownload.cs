/*
 * Decodes a weld-configuration message held in bMessageArray into one weld of one active part,
 * GlobalVariables.lActivePartList[part].lWeldList[weld], and into that weld's first schedule
 * entry. A single cursor starts at offset 7 and moves forward one byte per read, so each field's
 * position depends on every read before it, including reads whose values are thrown away. Single
 * bytes go straight into fields, and two-byte values are built from consecutive bytes. Each
 * four-byte float passes through the shared GlobalVariables.uDummy scratch value. A mode byte
 * chooses between two 32-byte blocks of limits, and both paths then continue from the same offset.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.WindowsCE.Messaging;

namespace WeldMonitoringModule
{
    internal partial class ARClientMessageHandler
    {
        /// <summary>
        /// Fills the weld addressed by usTempPartIndex and usTempWeldIndex from the message already
        /// in bMessageArray. Both indices must be valid for lActivePartList and its lWeldList. The
        /// weld must already have a schedule at index 0 and a sWeldName of at least 20 elements.
        /// The last byte read is at offset 228, so the array must hold at least 229 bytes. With
        /// fewer bytes, an IndexOutOfRangeException stops the method part way through: the fields
        /// written before that point keep their new values and the rest keep their old ones.
        /// </summary>
        public void HandleWeldConfigDownload(int usTempPartIndex, int usTempWeldIndex)
        {
            byte bData;
            byte bTempData;
            byte bGMAW_SETTINGS;
            ushort usTempData;
            // Stays 0 throughout, so only the first schedule entry receives schedule-level values;
            // weld-level fields are written directly on the weld.
            int slWeldScheduleIndex;
            int bData_index;

            slWeldScheduleIndex = 0;

            //Please DO NOT modify the sequence of the byte-assignment!
            bData_index = 7;
            // Offsets 0–6 are not read here. Every read uses bData_index++, so inserting, removing
            // or reordering any read shifts every later field. Offset 7 is the weld file number of
            // schedule 0.
            bData = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWeldFileNumber = bData;
            // Offsets 8–11 are read as two byte pairs into usTempData; in each pair the first byte
            // is the low part and the second is shifted by SHIFT_BITS_8 and ORed in. These four
            // reads must stay, because removing them would shift every later field by four bytes.
            usTempData = bMessageArray[bData_index++];
            usTempData |= (ushort)(bMessageArray[bData_index++] << Constants.SHIFT_BITS_8);
            usTempData = bMessageArray[bData_index++];
            usTempData |= (ushort)(bMessageArray[bData_index++] << Constants.SHIFT_BITS_8);
            // Offset 12 is stored on the weld itself, not on its schedule.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bGeneralWeldOptions = bMessageArray[bData_index++];
            // Offsets 13–15 fill the three fault-percentage fields and offsets 16–18 the three
            // warning ones, each in SP, SA, NGA order. Each field takes one raw byte with no
            // scaling or range check, so any value from 0 to 255 is stored.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bFaultPercentageSP = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bFaultPercentageSA = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bFaultPercentageNGA = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWarningPercentageSP = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWarningPercentageSA = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWarningPercentageNGA = bMessageArray[bData_index++];

            //BYTE-SERIALIZER#2
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].usWeldStartDelayTime = bMessageArray[bData_index++];
            // Offset 20, like offset 19 on the line above, fills a delay field from a single byte,
            // so only values 0–255 can arrive and no high byte is read.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].usWeldEndDelayTime = bMessageArray[bData_index++];
            // Offset 21 is kept in bGMAW_SETTINGS as well as stored as bWeldMode, because the same
            // raw byte later decides, through IsGMAW, which 32-byte limit block follows at offset
            // 62.
            bTempData = bMessageArray[bData_index++];
            bGMAW_SETTINGS = bTempData;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWeldMode = bTempData;
            // Offsets 22 and 23 are stored as-is: the SP enable byte goes on the schedule and the
            // test enable byte on the weld.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bSPEnable = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bTestEnable = bMessageArray[bData_index++];
            // Offset 24 is a packed byte split between two fields. Its top three bits feed
            // bSAFeatureEnable and its low five bits feed bSASensorEnable. bData keeps the raw
            // value for the second split, while bDummy1 is reused as scratch.
            bData = bMessageArray[bData_index++];
            byte bDummy1, bDummy2;
            bDummy1 = bData;

            // Offset 25 is a second packed byte. bTempData keeps its raw value, while bDummy2 is
            // scratch that each split below overwrites.
            bTempData = bMessageArray[bData_index++];
            bDummy2 = bTempData;

            // Offset 25 is shifted right by SHIFT_BITS_2 and masked with 15, so bNGAEnable is
            // always in the range 0–15, whatever the constant's value.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bNGAEnable = Convert.ToByte((bTempData >> Constants.SHIFT_BITS_2) & 15);
            // The bits of offset 25 kept by BITS_1_AND_2_ON are shifted left by SHIFT_BITS_2 and
            // then ORed with the high bits of offset 24 taken on the next line.
            bDummy2 = Convert.ToByte((bDummy2 & Constants.BITS_1_AND_2_ON) << Constants.SHIFT_BITS_2);
            // Shifting offset 24 right by 5 keeps only its three highest bits, as a value from 0
            // to 7; for example, 0xE5 (229) gives 7.
            bDummy1 = Convert.ToByte(bDummy1 >> 5);

            // Convert.ToByte throws OverflowException if the ORed int exceeds 255, so the masks
            // and shifts must keep the result within a byte.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].
                bSAFeatureEnable = Convert.ToByte(bDummy2 | bDummy1);

            // The mask 31 keeps the low five bits of offset 24; for 0xE5 (229) this gives 5.
            // Together with the shift by 5 above, each bit of that byte ends up in exactly one of
            // the two fields.
            bDummy1 = Convert.ToByte(bData & 31);
            // The offset-25 bits kept by BITS_7_AND_8_ON are shifted right by SHIFT_BITS_1 and
            // then ORed with the low five bits of offset 24 to form bSASensorEnable.
            bDummy2 = Convert.ToByte((bTempData & Constants.BITS_7_AND_8_ON) >> Constants.SHIFT_BITS_1);

            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].
                bSASensorEnable = Convert.ToByte(bDummy2 | bDummy1);


            // Offsets 26–29 form the first four-byte float. The bytes are written in order into
            // bDummy0 to bDummy3 of the shared GlobalVariables.uDummy, and the float is then taken
            // from its fDummy. All four writes must happen before that read, and the byte order
            // must not change.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

            // Offsets 30–33 give the SP current lower limit. The SP block keeps upper-then-lower
            // order for current (26–33), voltage (34–41), wire speed (42–49) and gas flow (50–57).
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            // Offsets 34–37 give the SP voltage upper limit, with the lower limit at 38–41.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            // Offsets 42–45 give the SP wire speed upper limit, with the lower limit at 46–49.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPWireSpeedUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPWireSpeedLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            // Offsets 50–53 give the SP gas flow upper limit, with the lower limit at 54–57, which
            // ends the SP block at offset 58.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPGasFlowUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSPGasFlowLowerLimit = GlobalVariables.uDummy.fDummy;


            //BYTE-SERIALIZER#5 2 BYTES
            bData = bMessageArray[bData_index++];
            bTempData = bMessageArray[bData_index++];
            // Offsets 58 and 59 form the duration lower limit: the first byte is the low part, and
            // the second is shifted by SHIFT_BITS_8 and ORed in. The value is stored as an integer
            // result rather than through uDummy.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDurationLowerLimit = bData | (bTempData << Constants.SHIFT_BITS_8);

            bData = bMessageArray[bData_index++];
            bTempData = bMessageArray[bData_index++];
            // Offsets 60 and 61 form the duration upper limit in the same way. This pair comes
            // lower-first, the reverse of the SP float pairs before it.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDurationUpperLimit = bData | (bTempData << Constants.SHIFT_BITS_8);

            // IsGMAW receives the raw mode byte from offset 21 and selects the layout of offsets
            // 62–93. Each branch reads exactly 32 bytes: the first reads two float-plus-margin
            // pairs and six skipped bytes, twice; the second reads eight floats. The cursor
            // therefore reaches 94 either way, and any edit to one branch must keep that length or
            // every later field moves.
            if(GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].IsGMAW(bGMAW_SETTINGS))
            {
                // In the GMAW path, offsets 62–65 give the current upper limit in
                // uGMAW_PGMAW1.sCurrentGMAW, and offset 66 holds its one-byte margin.
                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = 
                    GlobalVariables.uDummy.fDummy;

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentGMAW.
                    bCurrentUpperLimitMargin = bMessageArray[bData_index++];

                //BYTE-SERIALIZER#6
                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                // Offsets 67–70 give the current lower limit, and offset 71 its margin.
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentGMAW.
                    fCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentGMAW.
                    bCurrentLowerLimitMargin = bMessageArray[bData_index++];

                // Offsets 72–77 are read into bData, each read overwriting the last, so only the
                // cursor advance matters; the cursor moves to 78, where the voltage limits start.
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];


                //BYTE-SERIALIZER#7
                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltageGMAW.
                    fVoltageUpperLimit = GlobalVariables.uDummy.fDummy;


                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltageGMAW.
                    bVoltageUpperLimitMargin = bMessageArray[bData_index++];


                //BYTE-SERIALIZER#8           
                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
                // Offsets 83–86 give the voltage lower limit, and offset 87 its margin.
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltageGMAW.
                    fVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltageGMAW.
                bVoltageLowerLimitMargin = bMessageArray[bData_index++];

                // Offsets 88–93 are stepped over like 72–77, which brings this branch to its
                // 32-byte total so the cursor ends at 94.
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
                bData = bMessageArray[bData_index++];
            }
            else
            {
                // In the other path, the same 32 bytes hold eight floats with no margins, in
                // upper-lower pairs. fAveragePeakCurrent takes 62–69 and fPPS takes 70–77, both in
                // uGMAW_PGMAW1.sCurrentPGMAW. fAveragePeakVoltage takes 78–85 and fPW takes 86–93,
                // both in uGMAW_PGMAW2.sVoltagePGMAW.
                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentPGMAW.
                    fAveragePeakCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentPGMAW.
                    fAveragePeakCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentPGMAW.
                    fPPSUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW1.sCurrentPGMAW.
                    fPPSLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                // From offset 78 onward, values go into uGMAW_PGMAW2 rather than uGMAW_PGMAW1, the
                // same split the GMAW branch makes at that offset.
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltagePGMAW.
                    fAveragePeakVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltagePGMAW.
                    fAveragePeakVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltagePGMAW.
                    fPWUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].uGMAW_PGMAW2.sVoltagePGMAW.
                    fPWLowerLimit = GlobalVariables.uDummy.fDummy;
            }

            //BYTE-SERIALIZER#13
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            // Both paths resume here at offset 94. The background current upper and lower limits
            // take 94–101 and the background voltage limits 102–109, each as four bytes through
            // uDummy.
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAverageBckgndCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAverageBckgndCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAverageBckgndVoltageUpperLimit = GlobalVariables.uDummy.fDummy;
            
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAverageBckgndVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

            //BYTE-SERIALIZER#15
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            // Offsets 110–113 give the wire speed upper limit, with its margin at 114. The wire
            // speed, gas flow and aux sensor limits each carry a one-byte margin right after the
            // float, so each pair spans 5 bytes.
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fWireSpeedUpperLimit = GlobalVariables.uDummy.fDummy;
            // The margin byte is stored unchanged as a value from 0 to 255; the lower wire speed
            // limit follows at 115–118, with its margin at 119.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWireSpeedUpperLimitMargin = bMessageArray[bData_index++];

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fWireSpeedLowerLimit = GlobalVariables.uDummy.fDummy;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bWireSpeedLowerLimitMargin = bMessageArray[bData_index++]; 

            //BYTE-SERIALIZER#17
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            // Offsets 120–139 hold, in order: gas flow upper (120–123, margin 124), gas flow lower
            // (125–128, margin 129), aux sensor upper (130–133, margin 134) and aux sensor lower
            // (135–138, margin 139).
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fGasFlowUpperLimit = GlobalVariables.uDummy.fDummy;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bGasFlowUpperLimitMargin = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fGasFlowLowerLimit = GlobalVariables.uDummy.fDummy;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bGasFlowLowerLimitMargin = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAuxSensorUpperLimit = GlobalVariables.uDummy.fDummy;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bAuxSensorUpperLimitMargin = bMessageArray[bData_index++];

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fAuxSensorLowerLimit = GlobalVariables.uDummy.fDummy;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bAuxSensorLowerLimitMargin = bMessageArray[bData_index++];

            //BYTE-SERIALIZER#19
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            // Offsets 140–155 are four plain floats without margins: fPI upper and lower, then
            // fSCF upper and lower.
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fPIUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fPILowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSCFUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fSCFLowerLimit = GlobalVariables.uDummy.fDummy;

            // Offsets 156–160, five bytes, are stepped over with their values discarded, which
            // moves the cursor to 161.
            bData = bMessageArray[bData_index++];
            bData = bMessageArray[bData_index++];
            bData = bMessageArray[bData_index++];
            bData = bMessageArray[bData_index++];
            bData = bMessageArray[bData_index++];

            //BYTE-SERIALIZER#21,20
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            // Offsets 161–192 hold four upper-lower float pairs: arc stability (161–168), arc
            // disturbance (169–176), arc variation (177–184) and arc inconsistency (185–192).
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcStabilityUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcStabilityLowerLimit = GlobalVariables.uDummy.fDummy; 

            //BYTE-SERIALIZER#23,22
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcDisturbanceUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcDisturbanceLowerLimit = GlobalVariables.uDummy.fDummy;


            //BYTE-SERIALIZER#25,24
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcVariationUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcVariationLowerLimit = GlobalVariables.uDummy.fDummy;

            //BYTE-SERIALIZER#27,26
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcInconsistencyUpperLimit = GlobalVariables.uDummy.fDummy;
 
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].fArcInconsistencyLowerLimit = GlobalVariables.uDummy.fDummy;

            //BYTE-SERIALIZER#29,28
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].iArcDisturbanceContributors = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].iArcDisturbanceContributors |= bMessageArray[bData_index++] << Constants.SHIFT_BITS_8;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].iArcInconsistencyContributors = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].iArcInconsistencyContributors |= bMessageArray[bData_index++] << Constants.SHIFT_BITS_8;
            // Offset 197 is the weld class byte, stored on the weld.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bWeldClassID = bMessageArray[bData_index++];
            // Offsets 198–199 form usWeldNumber low byte first. As above, the assignment comes
            // before the |= so that older high bits are cleared.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].usWeldNumber = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].usWeldNumber |= (ushort)(bMessageArray[bData_index++] << Constants.SHIFT_BITS_8);

            // Offsets 200–219 are exactly 20 name characters. Every slot is overwritten and no
            // terminator is looked for, so a shorter name has to be padded inside the message.
            for(int i = 0; i < 20; i++)
            {
                // Convert.ToChar on a byte gives the char with the same code (0–255), so each byte
                // maps to one char with no text decoding.
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].sWeldName[i] = Convert.ToChar(bMessageArray[bData_index++]);
            }

            // Offsets 220–223 give the weld-level deposition lower limit and 224–227 the upper
            // one, lower first like the duration pair.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDepositionLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[bData_index++];
 
            GlobalVariables.uDummy.bDummy1 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy2 = bMessageArray[bData_index++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[bData_index++];

            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDepositionUpperLimit = GlobalVariables.uDummy.fDummy;
            // Offset 228, the last byte read, is the schedule's false arc time; this read is why
            // the message must be at least 229 bytes long.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[slWeldScheduleIndex].bFalseArcTime = bMessageArray[bData_index++];
        }
    }
}
