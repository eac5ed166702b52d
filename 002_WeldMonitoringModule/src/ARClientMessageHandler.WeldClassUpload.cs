/*
 * Packs one weld class from the shared active list into a fixed 242-byte upload frame and appends
 * it to the shared Ethernet send buffer. BuildWeldClassUpload first checks that the ID exists. It
 * then writes a seven-byte header and the body fields in a fixed order. Each byte goes through a
 * Value assignment followed by NextWrite. Zero bytes, padding and two equal-length weld-mode
 * branches keep every field at a fixed offset, and that layout must match the length written into
 * the header. Floats pass one at a time through the shared uDummy holder, and Checksum is called
 * last with the remembered start index and the body length, before the end byte closes the frame.
 */
namespace WeldMonitoringModule
{
	partial class ARClientMessageHandler
	{
		/// <summary>
		/// Appends one weld-class upload message to the Ethernet send buffer at its current write
		/// position. The message is a seven-byte header followed by 235 bytes, from the class ID
		/// through the end byte, for 242 bytes in all. Multi-byte integers go low byte first. The
		/// class is looked up by ID in lActiveWeldClassList. If the ID is absent, nothing is
		/// appended.
		/// </summary>
		public void BuildWeldClassUpload(byte bTempWeldClassID)
		{
			// i is the list index found by the search, and it stays fixed for the whole body. j is
			// only a loop counter, reused by the label loop and both padding loops. nLen holds the
			// body length, which is written into the header and later handed to Checksum.
			int i, j, nLen;
			// Captured before the first sync byte so Checksum is handed the position where this
			// message begins, not where the buffer has advanced to by the end.
			int sIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;
			// Scratch byte for single values: the sync and address bytes, each label character,
			// and the low sensor-enable bits while offset 70 is packed. It also holds the NGA and
			// sensor bits while offset 71 is packed.
			byte bTemp;
			// Holds packed enable bytes, margin bytes, the checksum byte and the end byte. In the
			// GMAW branch the padding loops send whatever pOut holds, so it must still carry the
			// lower-limit margin when each loop starts.
			byte pOut;
			// Used only for the two contributor counts near the end, so each count is cut to 16
			// bits before it is split into two bytes.
			ushort usTemp;
			// Starts false and is set only by the search loop. The whole body is written only when
			// it ends true.
			bool blFlag = false;

			// This check runs before any byte is written, so an unknown ID leaves the buffer and
			// its write index untouched instead of leaving a header with no body after it. Exists
			// uses the same ID comparison as the search loop below.
			if (!GlobalVariables.lActiveWeldClassList.Exists(c => c.bWeldClassID == bTempWeldClassID))
			{
				// Returns with nothing written. Because the method returns void, the caller gets
				// no sign that the ID was missing.
				return;
			}
			// Header, offsets 0-6: two sync bytes, source address, two length bytes, product ID
			// and message type.
			bTemp = 170;			// SYNC 0xAA
			// Offset 0. Every byte in this method is set through Value and then followed by one
			// NextWrite call, and the offsets in these comments count one byte per pair. A Value
			// assignment without its NextWrite, or an extra NextWrite, would shift every later
			// field by one.
			GlobalVariables.bEthernetSendBuffer.Value = bTemp;
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			bTemp = 240;			// SYNC 0xF0
			GlobalVariables.bEthernetSendBuffer.Value = bTemp;
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			// Offset 2 is always written as zero here, not taken from any setting or from the
			// class.
			bTemp = 0;				// Source I/P Address
			GlobalVariables.bEthernetSendBuffer.Value = bTemp;
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			// Counts the bytes after the seven-byte header, from the class ID at offset 7 to the
			// end byte at offset 241: 52 + 6 + 2 + 5 + 32 + 32 + 16 + 30 + 16 + 5 + 32 + 5 + 2 =
			// 235. Adding, removing or resizing any field below means changing this value.
			nLen = 235;
			// Low byte first at offset 3: 235 goes out as 0xEB then 0x00.
			GlobalVariables.bEthernetSendBuffer.Value = (byte)(nLen & 0x00FF);	// msg length lower byte
			// Commits offset 3 before the upper length byte goes to offset 4.
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			// Offset 4. With nLen at 235 the shift leaves zero. The mask would keep bits 8-15 if
			// the body ever grew past 255 bytes.
			GlobalVariables.bEthernetSendBuffer.Value = (byte)((nLen >> 8) & 0x00FF);	// msg length upper byte
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			// Offset 5 comes from a global value shared by every message, not from the weld class
			// being sent.
			GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;		// Product ID
			GlobalVariables.bEthernetSendBuffer.NextWrite();
			// Offset 6, the last header byte, is also taken from a global rather than from the
			// class.
			GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.NodetPC_WeldClassUploadID;				// Message type weld class
			GlobalVariables.bEthernetSendBuffer.NextWrite();			// Message type weld class
			// Linear search. On a match, i is left pointing at the class and every later read uses
			// it, so i must not be reused before the end of the block. With duplicate IDs the
			// first entry wins. An empty list leaves blFlag false.
			for(i=0; i<GlobalVariables.lActiveWeldClassList.Count; i++)
			{
				// The same byte equality on the class ID that the Exists check above uses.
				if(bTempWeldClassID == GlobalVariables.lActiveWeldClassList[i].bWeldClassID)
				{
					blFlag = true;
					// Leaving the loop here is what keeps i on the matching entry. Without the
					// break, i would run on to Count, and every indexed read below would be out of
					// range.
					break;
				}
			}

			// The early return above already ruled out a missing ID, so the search finds a match
			// whenever the list has not changed between the two lookups.
			if(blFlag)
			{
				// Body starts at offset 7. This echoes the argument, which equals the found
				// entry's ID.
				GlobalVariables.bEthernetSendBuffer.Value = bTempWeldClassID;			// weldClass ID
				// Offset 7, the first of the 235 bytes counted in nLen.
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 8, one byte, sent as stored.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].bWeldClassSettings;		// weldClass settings
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offsets 9-58. Exactly 50 characters are sent and no separate length or
				// terminator, so the label must hold at least 50 characters or the indexing fails.
				// Each character is cast to byte, keeping only its low 8 bits, so a character
				// above 0xFF loses its upper byte.
				for(j=0; j<50; j++)
				{
					// The label is read by index as a character sequence, and anything past index
					// 49 is not sent. Example: character 0x41 goes out as 0x41, but character
					// 0x0141 also goes out as 0x41.
					bTemp = (byte)GlobalVariables.lActiveWeldClassList[i].sWeldClassLabel[j];
					GlobalVariables.bEthernetSendBuffer.Value = bTemp;	
					GlobalVariables.bEthernetSendBuffer.NextWrite();
				}
				// Offsets 59-64: three fault percentages then three warning percentages, one byte
				// each, in SP, SA, NGA order.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageSP;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageSA;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFaultPercentageNGA;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 62 starts the warning percentages, in the same SP, SA, NGA order as the
				// three fault bytes before it.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageSP;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageSA;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWarningPercentageNGA;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Only the low byte of each delay is sent, at offsets 65 and 66. A delay of 300
				// goes out as 44 (300 - 256).
				GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.usWeldStartDelayTime&0x00FF);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 66, the end delay, cut to its low byte the same way as the start delay.
				GlobalVariables.bEthernetSendBuffer.Value = (byte)(GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.usWeldEndDelayTime&0x00FF);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 67. The same value is passed to IsGMAW below to pick which fields fill
				// the 32-byte block at offset 104.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWeldMode;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 68.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSPEnable;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 69 is always zero. It holds its place in the layout so later offsets do
				// not shift.
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 70: bits 0-4 carry sensor-enable bits 0-4, bits 5-6 carry feature-enable
				// bits 0-1, and bit 7 is always zero. Example: sensor 0x7F with feature 0x03 gives
				// 0x60 | 0x1F = 0x7F.
				pOut = (byte)((GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSAFeatureEnable & 0x03) << 5);
				// The mask 0x1F keeps sensor-enable bits 0-4. Bits 5-6 are sent in the next byte,
				// and bit 7 is not sent in either byte.
				bTemp = (byte)(((GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSASensorEnable) & 0x1F));
				// The two parts use the masks 0x60 and 0x1F, which share no bit, so OR joins them
				// without one value overwriting the other.
				pOut = (byte)(pOut|bTemp);
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 71: feature-enable bits above bit 1 are shifted down to start at bit 0,
				// NGA enable is shifted up by two, and sensor-enable bits 5-6 move up to bits 6-7.
				// Sensor bit 7 lands on bit 8 and is masked off, so it is never sent. Example:
				// feature 0x03, NGA 1 and sensor 0x7F give 0x00 | 0x04 | 0xC0 = 0xC4.
				pOut = (byte)(GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSAFeatureEnable >> 2);
				// NGA enable is shifted up by two. The sensor bits are shifted up by one and
				// masked with 0xC0, so only sensor bits 5-6 survive, landing on bits 6-7.
				bTemp = (byte)((GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bNGAEnable << 2) | ((GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bSASensorEnable << 1)&0xC0));
				// The byte cast drops anything shifted above bit 7. For example, an NGA enable of
				// 64 becomes 256 after the shift, and the cast turns it into zero.
				pOut = (byte)(pOut|bTemp);
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 72-103: eight floats, upper then lower limit, for SP current, voltage,
				// wire speed and gas flow. Each float is sent as uDummy's four bytes, bDummy0 to
				// bDummy3 in that order. uDummy is shared, so all four bytes of one value must be
				// written before the next assignment overwrites it.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPCurrentUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 76-79, the SP current lower limit. Each quantity in this run sends its
				// upper limit before its lower limit.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPCurrentLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 80-83, then 84-87 for the lower limit: SP voltage.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPVoltageUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPVoltageLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 88-95: SP wire speed, upper then lower.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPWireSpeedUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPWireSpeedLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 96-103: SP gas flow, upper then lower. This ends the fixed float run
				// before the mode-dependent block.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPGasFlowUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSPGasFlowLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offsets 104-135. Both branches write exactly 32 bytes, so every field after this
				// block keeps the same offset whatever the weld mode. A change to one branch needs
				// a matching change to the other and to nLen.
				if(GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.IsGMAW(GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWeldMode))
				{
					// Current block, 16 bytes: upper-limit float, its margin byte, lower-limit
					// float, its margin byte, then padding.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offset 108. In this branch a margin byte follows each limit, sent as stored.
					pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentUpperLimitMargin;
					GlobalVariables.bEthernetSendBuffer.Value = pOut;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 109-112, the GMAW current lower limit.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.fCurrentLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offset 113. pOut keeps this margin, and the loop below repeats it as
					// padding.
					pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentGMAW.bCurrentLowerLimitMargin;
					GlobalVariables.bEthernetSendBuffer.Value = pOut;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Six more copies of the lower-limit margin bring the current block to 16
					// bytes (4 + 1 + 4 + 1 + 6). This matches the four current floats of the other
					// branch.
					for(j=0; j<6; j++)
					{
						// Offsets 114-119. Example: a lower-limit margin of 5 gives six more bytes
						// of 5, so offsets 113 through 119 all hold 5.
						GlobalVariables.bEthernetSendBuffer.Value = pOut;
						GlobalVariables.bEthernetSendBuffer.NextWrite();
					}

					// Voltage block, with the same 16-byte layout as the current block above.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offset 124, the voltage upper margin.
					pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageUpperLimitMargin;
					GlobalVariables.bEthernetSendBuffer.Value = pOut;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 125-128, the voltage lower limit.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.fVoltageLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offset 129. As in the current block, pOut must still hold this margin when
					// the padding loop starts.
					pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltageGMAW.bVoltageLowerLimitMargin;
					GlobalVariables.bEthernetSendBuffer.Value = pOut;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Same six-byte padding as the current block, ending the 32 bytes of this
					// branch.
					for(j=0; j<6; j++)
					{
						// Offsets 130-135, six copies of the voltage lower margin, closing the
						// 32-byte block at offset 135.
						GlobalVariables.bEthernetSendBuffer.Value = pOut;
						GlobalVariables.bEthernetSendBuffer.NextWrite();
					}
				}
				else			// PGMAW
				{
					// Four current floats take the same 16 bytes as the current block of the other
					// branch: average peak upper and lower, then PPS upper and lower.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 108-111, the average peak current lower limit.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fAveragePeakCurrentLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 112-115, the PPS upper limit. This branch sends no margin bytes, so
					// four floats fill the same 16 bytes.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 116-119, the PPS lower limit, completing the 16 current bytes.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW1.sCurrentPGMAW.fPPSLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();

					// Four voltage floats, likewise 16 bytes: average peak upper and lower, then
					// PW upper and lower.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 124-127, the average peak voltage lower limit.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fAveragePeakVoltageLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 128-131, the PW upper limit.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWUpperLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					// Offsets 132-135, the PW lower limit, the last bytes of the mode-dependent
					// block.
					GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.uGMAW_PGMAW2.sVoltagePGMAW.fPWLowerLimit;
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
					GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
					GlobalVariables.bEthernetSendBuffer.NextWrite();
				}
				// Offsets 136-151: background current and voltage limits, upper then lower, sent
				// in either weld mode.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndCurrentUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 140-143, the background current lower limit.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndCurrentLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 144-147, then 148-151 for the background voltage lower limit.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndVoltageUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAverageBckgndVoltageLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 152-181: wire speed, gas flow and aux sensor. Each is sent as upper
				// float, upper margin, lower float, lower margin, 10 bytes apiece.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fWireSpeedUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 156, the wire speed upper margin.
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWireSpeedUpperLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 157-160, then the wire speed lower margin at offset 161.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fWireSpeedLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bWireSpeedLowerLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 162-171: the gas flow upper float, its margin, the lower float, then its
				// margin.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fGasFlowUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bGasFlowUpperLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fGasFlowLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bGasFlowLowerLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 172-181: the aux sensor in the same 10-byte pattern, ending just before
				// the PI limits.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAuxSensorUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bAuxSensorUpperLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fAuxSensorLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				pOut = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bAuxSensorLowerLimitMargin;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 182-197: PI and SCF limits, upper then lower, with no margin bytes.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fPIUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 186-189, the PI lower limit.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fPILowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 190-197: the SCF upper limit, then the lower limit at offset 194.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSCFUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fSCFLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offsets 198-202 are always zero. They keep the arc-quality limits at offset 203.
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 202, the fifth zero byte. Removing any of these five would move the
				// arc-quality limits off offset 203 and shorten the body below the 235 in nLen.
				GlobalVariables.bEthernetSendBuffer.Value = 0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offsets 203-234: upper then lower limits for arc stability, disturbance,
				// variation and inconsistency, 8 bytes per pair.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcStabilityUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcStabilityLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 211-218, arc disturbance upper then lower.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcDisturbanceUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcDisturbanceLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 219-226, arc variation upper then lower.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcVariationUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcVariationLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 227-234, arc inconsistency, the last float pair in the message.
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcInconsistencyUpperLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.uDummy.fDummy = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.fArcInconsistencyLowerLimit;
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offsets 235-238: the two contributor counts, each cast to 16 bits and sent low
				// byte first. The cast keeps only the low 16 bits, so 70000 goes out as 4464 and
				// -1 as 0xFFFF.
				usTemp = (ushort)GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.iArcDisturbanceContributors;
				GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTemp&0x00FF);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Masking with 0xFF00 and then shifting right by eight moves bits 8-15 into the
				// low byte. For 4464 (0x1170) this sends 0x11 after the 0x70 above.
				GlobalVariables.bEthernetSendBuffer.Value = (byte)((usTemp&0xFF00)>>8);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offsets 237-238, the inconsistency count, cut to 16 bits and split the same way.
				usTemp = (ushort)GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.iArcInconsistencyContributors;
				GlobalVariables.bEthernetSendBuffer.Value = (byte)(usTemp&0x00FF);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				GlobalVariables.bEthernetSendBuffer.Value = (byte)((usTemp&0xFF00)>>8);
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 239, one byte, the last data byte before the checksum.
				GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActiveWeldClassList[i].objWeldClassSchedule.bFalseArcTime;
				GlobalVariables.bEthernetSendBuffer.NextWrite();

				// Offset 240. This runs once every data byte has been written. It is given the
				// header's start index and 235, and only the low byte of its result is sent.
				pOut = (byte)(Checksum(sIndex, nLen)&0x00FF);
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
				// Offset 241: end byte 0x55, counted in nLen.
				pOut = 85;
				GlobalVariables.bEthernetSendBuffer.Value = pOut;
				GlobalVariables.bEthernetSendBuffer.NextWrite();
			}
		}
	}
}
