/*
 * Decodes two kinds of received setup messages held in the handler's bMessageArray buffer and
 * writes the decoded values straight into shared GlobalVariables lists. One message sets a single
 * weld's reduced configuration in lActivePartList, and the other fills one weld class entry in
 * lActiveWeldClassList. Both methods skip the first seven bytes and walk the payload with a
 * running MessageIndex, so each field is found only by the sizes of the fields before it.
 * Sixteen-bit values are built low byte first, and four-byte values pass through the shared
 * GlobalVariables.uDummy: bDummy0 to bDummy3 are set in arrival order, then fDummy is read. The
 * caller must put a complete message in bMessageArray before calling, and neither method checks
 * message length, list indexes or value ranges.
 */
using System;
using System.IO;
using System.IO.Ports;
using OpenNETCF.WindowsCE.Messaging;


namespace WeldMonitoringModule
{
    partial class ARClientMessageHandler
    {
        #region *** Weld Setup Messaging Handlers ***        
        /// <summary>
        /// Copies one weld's reduced setup from bMessageArray into the weld at
        /// lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex]. Bytes 7 to 48 are read in a
        /// fixed order, so the buffer must hold at least 49 bytes. Neither index is checked here,
        /// so the caller must pass a part and a weld that already exist. Each field is stored as
        /// soon as it is decoded, so if a read fails partway the weld keeps a mix of new and old
        /// values.
        /// </summary>
        public void HandleWeldConfigReducedDownload(int usTempPartIndex, int usTempWeldIndex)
        {     
            byte TempUINT8;
            byte TempA,TempB;
            int MessageIndex = 0;
            int nLoopCounter;
            // The payload starts at byte 7; this method reads none of bytes 0 to 6.
            MessageIndex = 7;

            // The file ID is written twice, to the weld itself and to its first schedule, so
            // lScheduleList must already hold at least one entry.
            TempUINT8 = bMessageArray[MessageIndex++];						/* Weld File ID */
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bWeldFileNumber = TempUINT8;
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].lScheduleList[0].bWeldFileNumber = TempUINT8;

            // Weld Classes and Camera Reference Index are two 16-bit fields at bytes 8 to 11. They
            // are read into TempUINT16 and overwritten without being stored, and the reads move
            // MessageIndex to 12 so that General Weld Options lines up.
            ushort TempUINT16 = bMessageArray[MessageIndex++];			    /*  Weld Classes */
            // Little-endian assembly: the second byte is shifted left eight bits and OR-ed with
            // the first, so bytes 0x34, 0x12 give 0x1234.
            TempUINT16 = (ushort)((TempUINT16 | (bMessageArray[MessageIndex++] << 8))) ;
            TempUINT16 = bMessageArray[MessageIndex++];			            /* Camera Reference Index */
            TempUINT16 = (ushort)((TempUINT16 | (bMessageArray[MessageIndex++] << 8)));
            // General options and class ID are single bytes at offsets 12 and 13, stored
            // unchanged.
            TempUINT8 = bMessageArray[MessageIndex++];						/* General Weld Options */
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bGeneralWeldOptions = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Weld Class ID */
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bWeldClassID = TempUINT8;
            // Weld Number is little-endian at offsets 14 and 15; for example, bytes 0x0A, 0x00
            // give weld 10.
            TempUINT16 = bMessageArray[MessageIndex++];					    /* Weld Number */
            TempUINT16 = (ushort)((TempUINT16 | (bMessageArray[MessageIndex++] << 8)));
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].usWeldNumber = TempUINT16;
            // The name is a fixed 20 bytes at offsets 16 to 35. Each byte is widened to a char
            // with no decoding step, so padding and zero bytes are copied as they arrive, and
            // sWeldName must have room for 20 chars.
            for (nLoopCounter = 0; nLoopCounter < 20; nLoopCounter++)
            {
                GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].sWeldName[nLoopCounter] = (char)bMessageArray[MessageIndex++]; /* Weld Name */
            }
            // The enable byte at offset 36 is stored as it arrives; any value from 0 to 255 is
            // kept.
            TempUINT8 = bMessageArray[MessageIndex++];						/* Weld Enable */
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].bTestEnable = TempUINT8;			

		    // Each duration limit is a 16-bit little-endian integer from 0 to 65535, stored with
		    // no scaling; bytes 0x2C, 0x01 give 300. Lower comes at offsets 37 and 38, upper at 39
		    // and 40.
		    TempA = bMessageArray[MessageIndex++];							/* Duration Lower Value */
		    TempB = bMessageArray[MessageIndex++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDurationLowerLimit = TempA | (TempB << 8);
												
		    TempA = bMessageArray[MessageIndex++];							/* Duration Upper Value */
		    TempB = bMessageArray[MessageIndex++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDurationUpperLimit = (TempA | (TempB << 8));
			
			// Each deposition limit is four raw bytes copied in arrival order into uDummy.bDummy0
			// to bDummy3 and then read back as uDummy.fDummy. All four byte writes must come
			// before the read. Because uDummy is one shared global reused by every four-byte
			// field, nothing else may write it between the first byte and the read.
			GlobalVariables.uDummy.bDummy0= bMessageArray[MessageIndex++];
		    GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			/* Deposition Rate Lower Value */
		    GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
		    GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDepositionLowerLimit = GlobalVariables.uDummy.fDummy;

		    GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
		    GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			/* Deposition Rate Upper Value */
		    GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
		    GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            // The upper deposition limit uses offsets 45 to 48, the last bytes of the reduced
            // message; MessageIndex finishes at 49.
            GlobalVariables.lActivePartList[usTempPartIndex].lWeldList[usTempWeldIndex].fDepositionUpperLimit = GlobalVariables.uDummy.fDummy;


        }


        /// <summary>
        /// Fills the weld class at lActiveWeldClassList[bTempIndex] from a class download message.
        /// The fixed header runs from byte 7 to 71 and the SP limits from 72 to 103. The weld mode
        /// byte then selects one of two 32-byte blocks, and a common tail follows that runs to byte
        /// 239, so the buffer must hold at least 240 bytes. bTempIndex is not checked against the
        /// list, and each field is stored as soon as it is decoded.
        /// </summary>
        public void HandleWeldClassDownload(byte bTempIndex) 
	    {
        	byte TempUINT8;
            byte TmpLSB,TmpMSB;
            int MessageIndex = 0;
            int nLoopCounter;
            MessageIndex = 7;

            // The Class ID byte at offset 7 is overwritten by the next read and is not stored, so
            // bTempIndex alone chooses which class entry is filled.
            TempUINT8 = bMessageArray[MessageIndex++];						/* Class ID */            
            TempUINT8 = bMessageArray[MessageIndex++];						/* Class Enable */
            GlobalVariables.lActiveWeldClassList[bTempIndex].bWeldClassSettings = TempUINT8;
            // The class label is a fixed 50 bytes at offsets 9 to 58, each byte cast straight to a
            // char.
            for (nLoopCounter = 0; nLoopCounter < 50; nLoopCounter++)
            {
                GlobalVariables.lActiveWeldClassList[bTempIndex].sWeldClassLabel[nLoopCounter] = (char)(bMessageArray[MessageIndex++]); /* Class Label */
            }
            // Six single-byte percentages follow at offsets 59 to 64: fault SP, SA and NGA, then
            // warning SP, SA and NGA. Swapping two reads would put values in the wrong fields
            // without raising any error.
            TempUINT8 = bMessageArray[MessageIndex++];						/* Fault Perc. SP */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bFaultPercentageSP = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Fault Perc. SA */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bFaultPercentageSA = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Fault Perc. NGA */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bFaultPercentageNGA = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Warning Perc. SP */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWarningPercentageSP = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Warning Perc. SA */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWarningPercentageSA = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Warning Perc. NGA */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWarningPercentageNGA = TempUINT8;
            // Start and end delays arrive as one byte each at offsets 65 and 66, so only values
            // from 0 to 255 can be set here.
            TempUINT8 = bMessageArray[MessageIndex++];						/* Weld Start Delay */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.usWeldStartDelayTime = TempUINT8;
            TempUINT8 = bMessageArray[MessageIndex++];						/* Weld End Delay */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.usWeldEndDelayTime = TempUINT8;
            // The weld mode byte at offset 67 is kept in TmpLSB because IsGMAW uses it further
            // down to pick the layout of the mode-specific block. TmpLSB must not be reassigned
            // before that check.
            TmpLSB = bMessageArray[MessageIndex++];							/* Weld Mode */
    	    GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWeldMode = TmpLSB;
            // SP enable at offset 68 is stored as a whole byte, unlike the SA settings below,
            // which are split into bit fields.
            TempUINT8 = bMessageArray[MessageIndex++];						/* SP Enable */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bSPEnable = TempUINT8;
            // Offset 69 is reserved. TmpMSB is reused for the SA parameter high byte two reads
            // later.
            TmpMSB = bMessageArray[MessageIndex++];							/* Reserved */
            // SA Parameter Settings takes two bytes, the low byte at offset 70 and the high byte
            // at 71. TempUINT8 keeps an unchanged copy of the low byte, while TmpLSR and TmpMSR
            // are working copies that get shifted below.
            TempUINT8 = bMessageArray[MessageIndex++];						/* SA Parameter Settings */
            byte TmpLSR = TempUINT8;
            TmpMSB = bMessageArray[MessageIndex++];							/* SA Parameter Settings */
            byte TmpMSR    = TmpMSB;

        

            // Bits 2 to 5 of the high byte become bNGAEnable, a value from 0 to 15; a high byte of
            // 0x3C gives 0x0F.
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bNGAEnable = (byte)((TmpMSB >> 2) & (0x0F));
		    // bSAFeatureEnable takes bits 0 and 1 of the high byte, moved up to bits 2 and 3, and
		    // ORs them with bits 5 to 7 of the low byte, moved down to bits 0 to 2. For a low byte
		    // of 0x40 and a high byte of 0x01 this gives 0x04 | 0x02 = 0x06.
		    TmpMSR = (byte)((TmpMSR & 3)<<2);
		    TmpLSR = (byte)(TmpLSR >> 5);
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bSAFeatureEnable = (byte)(TmpMSR | TmpLSR);
            // The working copies were shifted above, so the sensor mask starts again from the
            // original bytes: TempUINT8 for the low byte and TmpMSB for the high byte.
            TmpLSR = (byte)(TempUINT8 & 0x1F);
            TmpMSR = (byte)((TmpMSB & 0xC0) >> 1);
            // bSASensorEnable keeps bits 0 to 4 of the low byte and moves bits 6 and 7 of the high
            // byte down to bits 5 and 6. A low byte of 0x1F with a high byte of 0xC0 gives 0x1F |
            // 0x60 = 0x7F. Taken together, the three masks read every bit of both SA bytes.
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bSASensorEnable = (byte)(TmpMSR | TmpLSR);
	        
            /* SP Upper Limits ***************************************************************/
            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            // Eight SP limits follow at offsets 72 to 103, each a four-byte value decoded through
            // the shared uDummy, as with every DWORD field below. In each pair the upper limit
            // comes before the lower one.
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Current Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Current Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Voltage Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Voltage Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Wire Speed Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPWireSpeedUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Wire Speed Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPWireSpeedLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Gas Flow Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPGasFlowUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SP Gas Flow Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSPGasFlowLowerLimit = GlobalVariables.uDummy.fDummy;

            // The mode byte saved from offset 67 picks one of two layouts for offsets 104 to 135.
            // Both are 32 bytes long: the GMAW layout has two groups of value, margin, value,
            // margin and six reserved bytes, while the PGMAW layout has eight four-byte values.
            // MessageIndex therefore reaches 136 on either path, and changing the size of one
            // branch would shift every later field for that mode only.
            if ( GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.IsGMAW(TmpLSB))
            {
                // GMAW block: the current upper limit is at 104 to 107 with its one-byte margin at
                // 108, and the current lower limit is at 109 to 112 with its margin at 113.
                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* GMAW - Average Peak Current Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Average Peak Current Upper Limit Margin - BYTE */
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin = TempUINT8;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* GMAW - Average Peak Current Lower Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Average Peak Current Lower Limit Margin - BYTE */
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin = TempUINT8;

                // Six reserved bytes at 114 to 119 are read only to move MessageIndex to 120 for
                // the voltage group.
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */

                // The voltage group at 120 to 129 follows the same pattern as the current group
                // and fills uGMAW_PGMAW2.sVoltageGMAW.
                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* GMAW - Average Peak Voltage Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Average Peak Voltage Upper Limit Margin - BYTE */
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin = TempUINT8;
              
                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                    GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			/* GMAW - Average Peak Voltage Lower Limit - DWORD */
                    GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                    GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                    GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Average Peak Voltage Lower Limit Margin - BYTE */
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin = TempUINT8;
                    // Six more reserved bytes at 130 to 135 bring MessageIndex to 136.
                    TempUINT8 = bMessageArray[MessageIndex++];			            /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
                TempUINT8 = bMessageArray[MessageIndex++];			                /* GMAW - Reserved */
            }
            else //PGMAW
            {
                // PGMAW block: eight four-byte values at 104 to 135, with no margin bytes in this
                // layout. Current and peak pulse speed limits go into uGMAW_PGMAW1.sCurrentPGMAW,
                // and voltage and pulse width limits go into uGMAW_PGMAW2.sVoltagePGMAW.
                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Average Peak Current Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Average Peak Current Lower Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Peak Pulse Speed Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Peak Pulse Speed Lower Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Average Peak Voltage Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Average Peak Voltage Lower Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Pulse Width Upper Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit = GlobalVariables.uDummy.fDummy;

                GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    /* PGMAW - Pulse Width Lower Limit - DWORD */
                GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
                GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
                GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit = GlobalVariables.uDummy.fDummy;
            }


            // The common tail starts at offset 136; the four background current and voltage limits
            // end at 151.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Background Current Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAverageBckgndCurrentUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Background Current Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAverageBckgndCurrentLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Background Voltage Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAverageBckgndVoltageUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Background Voltage Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAverageBckgndVoltageLowerLimit = GlobalVariables.uDummy.fDummy;

            // Wire speed, gas flow and auxiliary sensor each send an upper value with a one-byte
            // margin, then a lower value with its own margin. That is five bytes per limit,
            // covering offsets 152 to 181.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Wire Speed Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fWireSpeedUpperLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];	                		/* Wire Speed Upper Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWireSpeedUpperLimitMargin = TempUINT8;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				/* Wire Speed Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fWireSpeedLowerLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];	                		/* Wire Speed Lower Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bWireSpeedLowerLimitMargin = TempUINT8;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];		    		/* Gas Flow Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fGasFlowUpperLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];	                		/* Gas Flow Upper Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bGasFlowUpperLimitMargin = TempUINT8;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    	/* Gas Flow Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fGasFlowLowerLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];	                		/* Gas Flow Lower Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bGasFlowLowerLimitMargin = TempUINT8;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			    	/* Auxiliary Sensor Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAuxSensorUpperLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];			                	/* Auxiliary Sensor Upper Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bAuxSensorUpperLimitMargin = TempUINT8;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];				    /* Auxiliary Sensor Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fAuxSensorLowerLimit = GlobalVariables.uDummy.fDummy;
            TempUINT8 = bMessageArray[MessageIndex++];	                			/* Auxiliary Sensor Lower Limit Margin - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bAuxSensorLowerLimitMargin = TempUINT8;

            // Power index and SCF limits are plain four-byte pairs at offsets 182 to 197, with no
            // margin bytes.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Power Index Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fPIUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Power Index Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fPILowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SCF Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSCFUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* SCF Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fSCFLowerLimit = GlobalVariables.uDummy.fDummy;

            // The five wire stick bytes at 198 to 202 are read into TempUINT8 and not stored; they
            // only move MessageIndex to 203 for the arc limits.
            TempUINT8 = bMessageArray[MessageIndex++];					    	    /* Wire Stick Time Upper Limit - BYTE */
            TempUINT8 = bMessageArray[MessageIndex++];				                /* Wire Stick Time Lower Limit - BYTE */
            TempUINT8 = bMessageArray[MessageIndex++];				                /* Wire Stick Recovery Time Upper Limit - BYTE */
            TempUINT8 = bMessageArray[MessageIndex++];				                /* Wire Stick Recovery Time Lower Limit - BYTE */
            TempUINT8 = bMessageArray[MessageIndex++];					            /* Wire Stick Recovery Voltage - BYTE */

            // Four arc limit pairs follow, for stability, disturbance, variation and
            // inconsistency, occupying offsets 203 to 234 as four-byte values decoded through
            // uDummy.
            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Stability Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcStabilityUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Stability Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcStabilityLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Disturbance Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcDisturbanceUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Disturbance Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcDisturbanceLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Variation Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcVariationUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Variation Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcVariationLowerLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Inconsistency Upper Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcInconsistencyUpperLimit = GlobalVariables.uDummy.fDummy;

            GlobalVariables.uDummy.bDummy0 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy1 = bMessageArray[MessageIndex++];			        /* Arc Inconsistency Lower Limit - DWORD */
            GlobalVariables.uDummy.bDummy2 = bMessageArray[MessageIndex++];
            GlobalVariables.uDummy.bDummy3 = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.fArcInconsistencyLowerLimit = GlobalVariables.uDummy.fDummy;
            
            // Each contributor set is a 16-bit little-endian value, at 235 to 236 and at 237 to
            // 238. Both bytes are widened to int before the shift, so the result runs from 0 to
            // 65535 and is never negative; for example, bytes 0x03, 0x01 give 259.
            TmpLSB = bMessageArray[MessageIndex++];							       /* Arc Disturbance Contributors */
            TmpMSB = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.iArcDisturbanceContributors = TmpLSB | (TmpMSB << 8);


            TmpLSB = bMessageArray[MessageIndex++];							       /* Arc Inconsistency Contributors */
            TmpMSB = bMessageArray[MessageIndex++];
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.iArcInconsistencyContributors = TmpLSB | (TmpMSB << 8);


            // False arc time is the final byte, at offset 239. MessageIndex ends at 240, the
            // shortest buffer this method can read without running past its end.
            TempUINT8 = bMessageArray[MessageIndex++];			                	/* False Arc Time - BYTE */
            GlobalVariables.lActiveWeldClassList[bTempIndex].objWeldClassSchedule.bFalseArcTime = TempUINT8;
	    }
     #endregion
	}//class ARClientMessageHandler
}//namespace WeldMonitoringModule
