/*
 * Runs the link to the MWCI device. Incoming frames are parsed from
 * GlobalVariables.bMWCIReceiveBuffer, checked and dispatched, and every outgoing command is
 * written as a frame into GlobalVariables.bMWCISendBuffer. Frames in both directions have the same
 * layout: 0xAA, a message ID, a zero byte, a two-byte little-endian body length, the body, a
 * checksum byte and a 0x55 trailer; the checksum is the low 8 bits of the sum of everything
 * between 0xAA and the checksum. MWCILoadScreens fills lMWCIScreenList with two-line, 16-character
 * menu screens, each with button-driven navigation and at most one editable field, and it must run
 * before any screen is drawn or button event arrives. Events change bActiveMWCIScreen and
 * bActiveMWCIDisplayScreen, and MWCIScreenNavigator then draws the pending screen or keeps
 * refreshing the live weld and part-tracking pages.
 */
using System;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Keeps only a little link state of its own: the last frame, key and clamp state, device type
    /// and a part counter. Screens, buffers and settings all live in GlobalVariables, so this class
    /// and any other code using those globals see each other's changes straight away.
    /// </summary>
    class MWCIHandler
    {
        /// <summary>
        /// Last clamp level accepted by the part-clamp event: 0 released, 1 clamped. It makes that
        /// event edge-triggered, so a repeated clamp or release report does nothing. A status
        /// report also overwrites it from body byte 4 of that frame.
        /// </summary>
        private byte bMWCIPartClampState;
        /// <summary>
        /// Key switch position as last reported: 0 sends the device to the setup menus, 1 to the
        /// run menus. Starting at 1 lets part-clamp events through before any status report or key
        /// event has arrived, because the clamp handler only acts when this is 1.
        /// </summary>
        private byte bMWCIKeyState;
        /// <summary>
        /// Copy of the frame being parsed, laid out as received: index 0 is 0xAA, 1 the message ID,
        /// 2 a byte used only in the checksum, 3 and 4 the little-endian body length, 5 onward the
        /// body, then checksum and 0x55 trailer. ChecksumFooter and the dispatch read fixed
        /// offsets, so the fill order in MWCIMessageHandler must not change.
        /// </summary>
        private byte[] bMessageArray = new byte[512];
        /// <summary>
        /// Device type taken from body byte 0 of power-up and status frames. When it equals 1 the
        /// handler also drives the two-digit part display, and on power-up it also sends a solenoid
        /// value of 0.
        /// </summary>
        private byte bMWCIType;
        /// <summary>
        /// Part ID counter stepped by the third button. It is kept apart from
        /// GlobalVariables.usCurrentPartID, so the first press after start goes to ID 2 whatever
        /// part was current. It only returns to 1 when the next ID is missing from lActivePartList.
        /// </summary>
        private ushort usMWCIPartID;

        


        /// <summary>
        /// Sets the link defaults and appends the fixed label lists used by the selection screens.
        /// Every label is exactly 16 characters because DisplayScreenVariables sends bDisplayLength
        /// characters, 16 on those screens, straight from the string. The lists are appended to, so
        /// each construction adds another full set after any already there.
        /// </summary>
        public MWCIHandler()
        {
            bMWCIType = 0;
            bMWCIPartClampState = 0;
            bMWCIKeyState = 1;

            // bPTScreenToggle gates each page step in PartTrackingRealTimeDisplay, and
            // bScreenToggle picks between the wire-speed and gas-flow live weld pages. Both start
            // false, so the part-tracking cycle waits for the first set and the live weld page
            // starts on the wire-speed variant.
            GlobalVariables.bScreenToggle = false;
            GlobalVariables.bPTScreenToggle = false;

            // Gas names in bGasType order. The gas selection screen shows lGasTypeList[bGasType]
            // and cycles indices 0 to 8, so these nine entries must stay in step with that 0..8
            // range.
            GlobalVariables.lGasTypeList.Add("Argon100        ");
            GlobalVariables.lGasTypeList.Add("CO2_100         ");
            GlobalVariables.lGasTypeList.Add("Argon75_CO2_25  ");
            GlobalVariables.lGasTypeList.Add("Argon90_CO2_10  ");
            GlobalVariables.lGasTypeList.Add("Argon95_CO2_5   ");
            GlobalVariables.lGasTypeList.Add("Argon98_CO2_2   ");
            GlobalVariables.lGasTypeList.Add("Argon80_CO2_20  ");
            GlobalVariables.lGasTypeList.Add("Argon92_CO2_8   ");
            GlobalVariables.lGasTypeList.Add("Argon83_CO2_17  ");

            // Matches the ID that HandlePartSelectIncrement falls back to, so the first
            // third-button press looks for ID 2.
            usMWCIPartID = 1;

            // Labels indexed by objActiveGeneralTable.bOperationalMode. The mode selection screen
            // only cycles values 1 to 5, so entry 0 is shown only if the stored mode is already 0.
            // The event handler treats modes 3 and 4 as its part-tracking modes; those are the
            // fourth and fifth labels here.
            GlobalVariables.lPTTypeList.Add("Not Used        ");
            GlobalVariables.lPTTypeList.Add("No Part Tracking");
            GlobalVariables.lPTTypeList.Add("Insight Mode    ");
            GlobalVariables.lPTTypeList.Add("Centerpoint Mode");
            GlobalVariables.lPTTypeList.Add("Audit Mode      ");
            GlobalVariables.lPTTypeList.Add("Continuous Mode ");

            // Labels indexed by objActivePartGeneralTable.bPartStartSelect, edited over 1 to 8.
            // Value 2, the third entry, lets clamp events from the device start and end parts, and
            // value 5, the sixth entry, lets the trigger-enable event do so.
            GlobalVariables.lPTStartTypeList.Add("Not Used        ");
            GlobalVariables.lPTStartTypeList.Add("Digital IO      ");
            GlobalVariables.lPTStartTypeList.Add("Centerpoint     ");
            GlobalVariables.lPTStartTypeList.Add("DeviceNet       ");
            GlobalVariables.lPTStartTypeList.Add("EthernetIP      ");
            GlobalVariables.lPTStartTypeList.Add("MWCI            ");
            GlobalVariables.lPTStartTypeList.Add("Cycle Time      ");
            GlobalVariables.lPTStartTypeList.Add("Delay Time      ");
            GlobalVariables.lPTStartTypeList.Add("Auto Count      ");
        }
        /// <summary>
        /// Parses at most one frame per call, peeking with a temporary cursor so nothing is
        /// consumed until the whole frame is present and both its checksum and trailer are good. A
        /// frame that is still arriving leaves the buffer untouched for the next call. A bad start
        /// byte, a length of 512 or more, or a bad checksum hands recovery to ReSynch. Good frames
        /// are dispatched by message ID and then consumed.
        /// </summary>
        public void MWCIMessageHandler()
        {
            int i;
            int j;
            int k;
            int iMessageIndex = 0;
            byte bHeader = 0;
            i = 0;

            // Seven bytes is the smallest frame: 0xAA, ID, the extra byte, two length bytes,
            // checksum and 0x55 around an empty body. Below that there is nothing to check yet.
            if (GlobalVariables.bMWCIReceiveBuffer.Count >= 7)
            {
                // k walks ahead of the real read position. CurrentReadIndex only moves to k after
                // a good frame, so a short or rejected frame is never half consumed.
                k = GlobalVariables.bMWCIReceiveBuffer.CurrentReadIndex;

                bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                bMessageArray[iMessageIndex++] = bHeader;
                k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);

                // Only 0xAA can start a frame; any other first byte goes to ReSynch at the bottom
                // of this chain.
                if (bHeader == 0xAA)
                {

                    bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                    bMessageArray[iMessageIndex++] = bHeader;
                    // The ID is kept apart because bHeader is reused for every later byte.
                    byte bMID = bHeader;
                    k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);

                    if (bHeader >= 0 && bHeader <= 255)
                    {
                        bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                        bMessageArray[iMessageIndex++] = bHeader;
                        k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);
                        if (bHeader >= 0 && bHeader <= 255)
                        {
                            bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                            bMessageArray[iMessageIndex++] = bHeader;
                            k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);
                            if (bHeader >= 0 && bHeader <= 255)
                            {
                                i = bHeader;

                                bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                                bMessageArray[iMessageIndex++] = bHeader;
                                k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);
                                // The body length is little endian: byte 3 is the low half and
                                // byte 4, shifted left by 8, the high half. Length bytes 05 01
                                // give 5 | 0x100 = 261 body bytes.
                                i = i | (bHeader << 8);

                                // Lengths of 512 or more go to ReSynch rather than being waited
                                // for.
                                if (i < 512)
                                {
                                    // A full frame needs i + 7 bytes: five header bytes, the body,
                                    // checksum and trailer. If fewer are buffered the method
                                    // returns with neither the read index nor ReSynch touched, so
                                    // the same frame is parsed again once more bytes arrive. A
                                    // status frame with a 5-byte body waits until 12 bytes are
                                    // present.
                                    if (GlobalVariables.bMWCIReceiveBuffer.Count >= i + 7)
                                    {
                                        // Copies the body plus checksum and trailer, i + 2 bytes,
                                        // into bMessageArray from index 5, so ChecksumFooter finds
                                        // them at 5 + i and 6 + i.
                                        for (j = 0; j < (i + 2); j++)
                                        {
                                            bHeader = GlobalVariables.bMWCIReceiveBuffer.GetDataAtLocation(k);
                                            k = GlobalVariables.bMWCIReceiveBuffer.NextTempIndex(k);
                                            bMessageArray[iMessageIndex++] = bHeader;
                                        }

                                        // We have an entire message to look at
                                        if (ChecksumFooter(i))
                                        {
                                            // Dispatch on the ID from byte 1. IDs other than 0, 1
                                            // and 2 do nothing, but the frame is still consumed
                                            // below.
                                            switch (bMID)
                                            {
                                                case 0x00:
                                                    System.Diagnostics.Debug.Write("Power Up Report");
                                                    // Body byte 0 carries the device type; see
                                                    // bMWCIType.
                                                    bMWCIType = bMessageArray[5];

                                                    // Both globals are set: bActiveMWCIScreen is the
                                                    // screen whose table entry the buttons use, while
                                                    // bActiveMWCIDisplayScreen asks MWCIScreenNavigator
                                                    // to draw it. The navigator clears the second one
                                                    // after drawing an ordinary screen.
                                                    GlobalVariables.bActiveMWCIScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen;
                                                    GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;

                                                    if (bMWCIType == 1)
                                                    {
                                                        // The part ID is formatted with at least two digits
                                                        // and split into ones and tens: ID 7 becomes "07",
                                                        // so bDigit0 is 7 and bDigit1 is 0. For IDs of 100
                                                        // or more only the first two characters are read, so
                                                        // 123 sends 2 and 1.
                                                        string sPartValue = GlobalVariables.objCurrentPart.usPartID.ToString("00");
                                                        byte bDigit0 = (byte)(sPartValue[1] - '0');
                                                        byte bDigit1 = (byte)(sPartValue[0] - '0');
                                                        BuildMWCITwoDigitDisplay(bDigit0, bDigit1);

                                                        // Sends solenoid value 0 after power-up, the same
                                                        // value the trigger-enable event sends when it ends
                                                        // a part.
                                                        BuildMWCISolenoidControl(0);
                                                    }

                                                    // Draws the power-up screen at once instead of
                                                    // waiting for the navigator. BuildVariables is not
                                                    // needed first because this screen's only field is
                                                    // the fixed version text set in MWCILoadScreens.
                                                    DisplayMWCIScreenTemplate();
                                                    DisplayScreenVariables();

                                                    // Asks the device for status with ID 0x81; frames
                                                    // with ID 0x01 are handled as status reports just
                                                    // below and set key, clamp and version state.
                                                    BuildMWCIStatusRequest();

                                                    break;
                                                case 0x01:
                                                    System.Diagnostics.Debug.Write("Status Report");
                                                    bMWCIType = bMessageArray[5];

                                                    if (bMWCIType == 1)
                                                    {
                                                        string sPartValue = GlobalVariables.objCurrentPart.usPartID.ToString("00");
                                                        byte bDigit0 = (byte)(sPartValue[1] - '0');
                                                        byte bDigit1 = (byte)(sPartValue[0] - '0');
                                                        BuildMWCITwoDigitDisplay(bDigit0, bDigit1);
                                                    }

                                                    // Body bytes 1 and 2 are stored low then high for
                                                    // other code; nothing in this class reads them back.
                                                    GlobalVariables.MWCIVersionLsb = bMessageArray[6];
                                                    GlobalVariables.MWCIVersionMsb = bMessageArray[7];
                                                    // Body bytes 3 and 4 overwrite the key and clamp
                                                    // state kept by the event handler, so a status
                                                    // report brings clamp edge detection back in line
                                                    // with what the device reports.
                                                    bMWCIKeyState = bMessageArray[8];
                                                    bMWCIPartClampState = bMessageArray[9];

                                                    // Key state 0 opens the setup tree and any other
                                                    // value opens the run menu. This matches the
                                                    // keyswitch event, except that values above 1 also
                                                    // count as run here, while the event ignores them.
                                                    if (bMWCIKeyState == 0)
                                                    {
                                                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
                                                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                                                    }
                                                    else
                                                    {
                                                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
                                                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;

                                                    }
                                                    break;
                                                case 0x02:
                                                    System.Diagnostics.Debug.Write("MWCI Event Occurred");
                                                    // Body byte 0 is the event code and byte 1 its
                                                    // state; event 2 with state 0, for example, is the
                                                    // key turned to setup. See
                                                    // MWCIOperationsEventHandler.
                                                    byte bEvent = bMessageArray[5];
                                                    byte bEventState = bMessageArray[6];

                                                    MWCIOperationsEventHandler(bEvent, bEventState);
                                                    break;
                                            }
                                            // Consumes exactly this frame by moving the real read
                                            // position to where the peek cursor stopped, just past
                                            // the 0x55 trailer.
                                            GlobalVariables.bMWCIReceiveBuffer.CurrentReadIndex = k;
                                        }
                                        else
                                        {
                                            // Checksum or trailer mismatch: the frame is not
                                            // consumed and recovery is left to ReSynch.
                                            GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                                        }
                                    }
                                }
                                else
                                {
                                    GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                                }
                            }
                            else
                            {
                                GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                            }
                        }
                        else
                        {
                            GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                        }
                    }
                    else
                    {
                        GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                    }
                }
                else
                {
                    // Reached when the first buffered byte is not 0xAA.
                    GlobalVariables.bMWCIReceiveBuffer.ReSynch();
                }
            }
        }
        /// <summary>
        /// Checks the frame now in bMessageArray. It sums bytes 1 through 4 + iMessageBodyLength,
        /// which are the ID, extra byte, both length bytes and the body but not 0xAA. It compares
        /// the low 8 bits with the next byte, then requires the byte after that to be 0x55. For
        /// example ID 0x01, 0x00, length 05 00 and body 01 02 00 01 00 sum to 0x0A, so the checksum
        /// byte must be 0x0A. Checksum computes the same thing for outgoing frames.
        /// </summary>
        private bool ChecksumFooter(int iMessageBodyLength)
        {
            int i;
            int iSum = 0;
            int iChecksumIndex;

            /* Begin checsum process */
            iChecksumIndex = 1;
            // Index 1 skips the 0xAA start byte, which is not part of the sum.
            iSum = bMessageArray[iChecksumIndex++];
            iSum += bMessageArray[iChecksumIndex++];
            iSum += bMessageArray[iChecksumIndex++];
            iSum += bMessageArray[iChecksumIndex++];

            for (i = 0; i < iMessageBodyLength; i++)
            {
                iSum += bMessageArray[iChecksumIndex++];
            }

            // Only the low byte is compared, so sums above 255 wrap: a sum of 0x1F3 must match a
            // checksum of 0xF3.
            if ((iSum & 0x00FF) == bMessageArray[iChecksumIndex++])
            {
                // A correct sum is not enough; the frame must also end in 0x55.
                if (0x55 == bMessageArray[iChecksumIndex++])
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
            else
            {
                return (false);
            }


        }

        /// <summary>
        /// Appends every menu screen to GlobalVariables.lMWCIScreenList. All lookups index that
        /// list with (int)bActiveMWCIScreen, and every navigation target is a SCREEN_DEFINITIONS
        /// value, so the order of the Add calls is the mapping from enum value to screen and the
        /// list must be empty beforehand. Each entry has four targets (Menu Up, Menu Down, button
        /// 1, button 2), two template lines and at most one field. Working values are copied at
        /// load time; BuildVariables refreshes them whenever a screen is drawn.
        /// </summary>
        public void MWCILoadScreens()
        {
            // Screens and fields are added to the list by reference, so a fresh instance is
            // created for each screen below before it is filled.
            GlobalVariables.MWCIScreenDefinitionsClass sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();


            GlobalVariables.MWCIScreenVariableDefinitionsClass sScreenVariableDefinition = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            //0 Powerup/Idle Screen
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen;
            // Every target of the power-up screen points back to itself, so pressing any of them
            // just redraws the power-up screen until a status report or key event moves the device
            // to another menu.
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen;

            // DisplayMWCIScreenTemplate sends exactly 16 characters of each template line, so
            // every line appended here must have at least 16 characters; any beyond 16 are not
            // sent.
            sScreenDefinition.sDisplayLine1.Append(" AxcessE/Insight");
            sScreenDefinition.sDisplayLine2.Append("       Ver:  .  ");

            sScreenVariableDefinition.bModifiable = false;
            sScreenVariableDefinition.bType = 2;
            sScreenVariableDefinition.bDisplayLocation = 75;
            sScreenVariableDefinition.bDisplayLength = 5;
            string sTemp;
            string sTemp2;
            // Builds the fixed version text "04.15": 4 and 15 each formatted to two digits and
            // joined with a dot, which gives the five characters that bDisplayLength 5 sends.
            sTemp = ((ushort)4).ToString("00");
            sTemp += ".";
            sTemp2 = ((ushort)15).ToString("00");
            sTemp += sTemp2;
            sScreenVariableDefinition.sTextList.Add(sTemp);


            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVariableDefinition);

            // This first Add puts the power-up screen at position 0 of the list.
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //1 General Settings Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            GlobalVariables.MWCIScreenVariableDefinitionsClass sScreenVar;
            // Menu Down and button 2 lead to MWCI_part_general, button 1 opens the version
            // display, and Menu Up goes to MWCI_part_tracking.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_version;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.sDisplayLine1.Append("General Settings ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //2 Part General Settings Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            // Part General menu: button 1 opens the part-tracking enable screen, and Menu Down and
            // button 2 go on to MWCI_part_tracking.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.sDisplayLine1.Append("  Part General  ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //3 Part Tracking Settings Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            // Part Tracking menu: button 1 opens the part setup branch through MWCI_ptpart, while
            // Menu Down and button 2 return to MWCI_startup_setup_screen.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpart;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
            sScreenDefinition.sDisplayLine1.Append("  Part Tracking ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            //4 Version Number Display
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            // Version display: button 1 moves on to the active sensor menu and button 2 cancels to
            // MWCI_part_general. The field is read-only, so neither button stores anything.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_activesensor;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.sDisplayLine1.Append("Version:        ");
            sScreenDefinition.sDisplayLine2.Append("  Next   Cancel ");
            sScreenVar.bModifiable = false;
            sScreenVar.bType = 2;
            sScreenVar.bDisplayLocation = 11;
            sScreenVar.bDisplayLength = 5;
            sTemp = ((ushort)4).ToString("00");
            sTemp += ".";
            sTemp2 = ((ushort)15).ToString("00");
            sTemp += sTemp2;
            sScreenVar.sTextList.Add(sTemp);


            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //5 Active Sensors Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            // Active Sensors menu: button 1 starts the four enable screens and button 2 skips to
            // the gas type menu.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gastype;
            sScreenDefinition.sDisplayLine1.Append(" Active Sensors ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            //6 Active Sensor Current Enable Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            // Current enable is the first of four screens chained by button 1: current, voltage,
            // wire, gas and back to current. Button 2 returns to the Active Sensors menu without
            // storing.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_activesensor;
            sScreenDefinition.sDisplayLine1.Append("Current:        ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            // bSelectOneStore lets button 1 (Accept) copy the working value into the settings
            // table in HandleVariableUpdate. bSelectTwoStore is false on every screen and is not
            // read in this class.
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // A copy of the sensor-enable byte taken now. BuildVariables reloads it from
            // objActiveGeneralTable.bSensorEnable whenever this screen is drawn, so changes made
            // elsewhere show up.
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            // The arrows on this screen set or clear one bit instead of stepping through this 0..1
            // range, so the range is not consulted here.
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 1;//0 off 1 on
            // Column 8, right after the 8-character "Current:" label; the field is one character,
            // Y or N.
            sScreenVar.bDisplayLocation = 8;
            sScreenVar.bDisplayLength = 1;
            // BuildVariables replaces this with Y or N from bit 0 of bSensorEnable before the
            // screen is sent.
            sTemp = "Y";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            //7 Active Sensor Voltage Enable Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Voltage enable edits bit 1 (0x2) of the same bSensorEnable byte; Accept goes on to
            // the wire screen.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_activesensor;
            sScreenDefinition.sDisplayLine1.Append("Voltage:        ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 1;//0 off 1 on
            sScreenVar.bDisplayLocation = 8;
            sScreenVar.bDisplayLength = 1;
            sTemp = "Y";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //8 Active Sensor Wire Enable Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Wire enable edits bit 2 (0x4) and Accept goes on to the gas screen. Its column 5
            // follows the 5-character "Wire:" label.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_activesensor;
            sScreenDefinition.sDisplayLine1.Append("Wire:           ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 1;//0 off 1 on
            sScreenVar.bDisplayLocation = 5;
            sScreenVar.bDisplayLength = 1;
            sTemp = "Y";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            // 9  Active Sensor Gas Enable Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Gas enable edits bit 3 (0x8). Accept wraps back to the current enable screen,
            // closing the chain, and its column 4 follows "Gas:".
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_activesensor;
            sScreenDefinition.sDisplayLine1.Append("Gas:            ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 1;
            sScreenVar.bDisplayLocation = 4;
            sScreenVar.bDisplayLength = 1;
            sTemp = "Y";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            //10 Gas Type Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Gas Type menu: button 1 opens the selection and button 2 moves on to the IP address
            // menu.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ipaddress;
            sScreenDefinition.sDisplayLine1.Append("    Gas Type    ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //11 Gas Type Selection Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Accept has no target, so after storing bGasType the screen stays where it is and is
            // not redrawn. Cancel leaves for the IP address menu.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ipaddress;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // The gas index into lGasTypeList, refreshed by BuildVariables.
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bGasType;
            sScreenVar.bType = 2;

            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            // Nine gases, indices 0 to 8; the up and down arrows wrap between the ends.
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 8;//9 total gases
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;
            // BuildVariables replaces this with lGasTypeList[bGasType] before the field is sent,
            // so only the list labels reach the device.
            sTemp = "Argon100       ";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //12 IP Address Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // IP Address menu: button 1 shows the address and button 2 goes to the version
            // display.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ipaddressview;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_version;
            sScreenDefinition.sDisplayLine1.Append("   IP Address   ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //13 IP Address Display
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // IP display: button 1 goes to the version display and button 2 to
            // MWCI_startup_setup_screen.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_version;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append("  Next   Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            // Read-only, so HandleVariableUpdate stores nothing even though bSelectOneStore is
            // set.
            sScreenVar.bModifiable = false;
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 15;
            sTemp = "123.456.789.012";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //14  Part Tracking
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            // PT Enable menu: button 1 edits the part-tracking enable flag and button 2 moves to
            // the operation mode menu; Menu Up and Menu Down both return to MWCI_part_general.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmode;
            sScreenDefinition.sDisplayLine1.Append("    PT Enable   ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //15  Part Tracking Enable Selection
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmode;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmode;
            sScreenDefinition.sDisplayLine1.Append("Enable:         ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // 0 is off and 1 is on, shown as N or Y at column 7 after "Enable:". Both buttons
            // continue to the operation mode menu, Accept after storing.
            sScreenVar.iWorkingVariable = GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 1;
            sScreenVar.bDisplayLocation = 7;
            sScreenVar.bDisplayLength = 1;
            sTemp = "Y";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //16  Part Tracking Operartion Selection
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            // Operation Mode menu: button 1 opens the mode selection and button 2 the start-mode
            // menu.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstart;
            sScreenDefinition.sDisplayLine1.Append(" Operation Mode ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //17  Part Tracking Mode Selection
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstart;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstart;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // bOperationalMode indexes lPTTypeList for display.
            sScreenVar.iWorkingVariable = GlobalVariables.objActiveGeneralTable.bOperationalMode;
            sScreenVar.bType = 2;
            // The range 1 to 5 keeps the edit off entry 0 of lPTTypeList. From 5 the up arrow
            // wraps to 1, and from 1 the down arrow wraps to 5.
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 1;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 5;
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;
            sTemp = "PT:Disabled     ";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //18  Part Tracking Start Selection Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            // PT Start Mode menu: button 1 opens start selection and button 2 returns to
            // MWCI_part_general.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.sDisplayLine1.Append("  PT Start Mode ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //19  Part Tracking Start Mode Selection
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_general;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // bPartStartSelect indexes lPTStartTypeList; the range 1 to 8 covers every entry
            // except the first.
            sScreenVar.iWorkingVariable = GlobalVariables.objActivePartGeneralTable.bPartStartSelect;
            sScreenVar.bType = 2;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 1;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 8;// Number of part start modes
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;
            sTemp = "Start:DIO       ";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //20 Part-Setup Selection Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            // Part Setup menu: button 1 picks a part, while button 2 jumps straight to the weld
            // count menu for the part picked last.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartnumberofwelds;
            sScreenDefinition.sDisplayLine1.Append("   Part Setup   ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            // Part setup starts on the first entry of lActivePartList until a part is accepted on
            // the selection screen.
            GlobalVariables.iMWCIPartSelectIndex = 0;
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //21 Part-Select Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartnumberofwelds;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartnumberofwelds;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore=true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // The working value is a position in lActivePartList, not a part ID, and it is reset
            // to the first part each time the screen is drawn.
            GlobalVariables.iMWCIDisplayPartIndex = 0;
            sScreenVar.iWorkingVariable = GlobalVariables.iMWCIDisplayPartIndex;
            sScreenVar.bType = 2;

            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            // Highest valid position. BuildVariables recomputes it on each draw, so parts added
            // after loading can be reached.
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = GlobalVariables.lActivePartList.Count - 1;// Number of Parts
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;
            sTemp = "1:Part Type 1   ";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //22 Part Welds in Part Selection Menu
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.sDisplayLine1.Append("  Welds on Part ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //23 Part Welds Selection Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_part_tracking;
            sScreenDefinition.sDisplayLine1.Append("Weld Count:     ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // This reads the part list when the screens are loaded, so lActivePartList must
            // already hold the part at iMWCIPartSelectIndex, position 0 at this point, before
            // MWCILoadScreens runs.
            sScreenVar.iWorkingVariable = GlobalVariables.lActivePartList[GlobalVariables.iMWCIPartSelectIndex].usNumberOfWelds;
            sScreenVar.bType = 1;
            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            // Weld count range 0 to 2000, wrapping at both ends with the arrows. Accept rewrites
            // the part's welds through UpdatePartListandDatabase.
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 2000;// Number of welds
            // Five columns after the 11-character "Weld Count:" label; the number is written
            // left-aligned and padded with spaces.
            sScreenVar.bDisplayLocation = 11;
            sScreenVar.bDisplayLength = 5;
           

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            
            #region Operational Screens

            //24 MWCI Run Select Menu Status
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            // Run status menu: Menu Down and button 2 go to MWCI_run_part_select, Menu Up goes to
            // MWCI_run_downtime_select, and button 1 opens the status display.
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_downtime_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.sDisplayLine1.Append("     Status     ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //25 MWCI Status Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
            // The status display has no button targets, so buttons 1 and 2 leave it in place; only
            // Menu Up or Menu Down return to the status menu.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append("                ");
            sScreenDefinition.bSelectOneStore = false;
            sScreenDefinition.bSelectTwoStore = false;

            // This read-only field exists so the screen's field count is not zero. For the status
            // display, DisplayScreenVariables builds the part and weld lines itself and never
            // reads the field's text.
            sScreenVar.bModifiable = false;
            sScreenVar.iWorkingVariable = 0;
            sScreenVar.bType = 2;

            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = 0;
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;
            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);


            //26 MWCI Run Select Menu Part
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_select;
            // Part Select menu: button 1 opens the run-time part chooser.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_select;
            sScreenDefinition.sDisplayLine1.Append("   Part Select  ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //27  Run Part Selection Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            // Every target returns to the Part Select menu, Accept after making the chosen part
            // current.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append(" Accept  Cancel ");
            sScreenDefinition.bSelectOneStore = true;
            sScreenDefinition.bSelectTwoStore = false;
            sScreenVar.bModifiable = true;
            // Same position-in-list working value as the setup part chooser, reset to the first
            // part on every draw.
            GlobalVariables.iMWCIDisplayPartIndex = 0;
            sScreenVar.iWorkingVariable = GlobalVariables.iMWCIDisplayPartIndex;
            sScreenVar.bType = 2;

            sScreenVar.uMWCI_minmax.sVariableInt.iMinValue = 0;
            sScreenVar.uMWCI_minmax.sVariableInt.iMaxValue = GlobalVariables.lActivePartList.Count - 1;// Number of parts
            sScreenVar.bDisplayLocation = 0;
            sScreenVar.bDisplayLength = 16;

            sTemp = "1:Part Type 1   ";
            sScreenVar.sTextList.Add(sTemp);

            sScreenDefinition.lMWCIScreenVariableDefinitions.Add(sScreenVar);

            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //28 MWCI Run Select Menu Part Tracking
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_select;
            // Button 1 opens MWCI_run_weld_display. MWCIScreenNavigator treats that screen as a
            // live page and redraws it from weld data on every call instead of sending a template.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_select;
            sScreenDefinition.sDisplayLine1.Append(" Real Time Data ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //29 Weld Data Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_select;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.sDisplayLine1.Append("   xxxA XX.XV   ");
            sScreenDefinition.sDisplayLine2.Append(" XXXipm  xxxx.xs");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //30 MWCI Run Select Menu Weld Data
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_downtime_select;
            // Production Info menu: button 1 opens MWCI_run_history_display, and Menu Down and
            // button 2 move on to the downtime menu.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_downtime_select;
            sScreenDefinition.sDisplayLine1.Append(" Production Info");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //31 MWCI Previous Weld Data Display Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_select;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.sDisplayLine1.Append(" TBD            ");
            sScreenDefinition.sDisplayLine2.Append(" TBD2           ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //32 Select Downtime Reason Menu Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_history_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
            // Downtime Reason menu: Menu Down and button 2 wrap back to MWCI_run_status_select.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_downtime_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
            sScreenDefinition.sDisplayLine1.Append(" Downtime Reason");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //33 MWCI Downtime Reason Display Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_downtime_select;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
            sScreenDefinition.sDisplayLine1.Append(" TBD            ");
            sScreenDefinition.sDisplayLine2.Append(" TBD2           ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);

            //34 MWCI Run Select Menu Part Tracking Display
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_select;
            // Part Tracking menu: button 1 opens MWCI_run_part_tracking_display, which the
            // navigator redraws from live part-tracking state on every call.
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_select;
            sScreenDefinition.sDisplayLine1.Append("  Part Tracking ");
            sScreenDefinition.sDisplayLine2.Append(" Select    Next ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            //35 MWCI Part Tracking Display Screen
            sScreenDefinition = new GlobalVariables.MWCIScreenDefinitionsClass();
            sScreenVar = new GlobalVariables.MWCIScreenVariableDefinitionsClass();
            sScreenDefinition.bOnMenuUpPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select;
            sScreenDefinition.bOnMenuDownPressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_select;
            sScreenDefinition.bOnButton1PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_display;
            sScreenDefinition.bOnButton2PressScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_select;
            sScreenDefinition.sDisplayLine1.Append("                ");
            sScreenDefinition.sDisplayLine2.Append("                ");
            GlobalVariables.lMWCIScreenList.Add(sScreenDefinition);
            #endregion


        }

        /// <summary>
        /// Refreshes the active screen's single field from the live settings tables just before
        /// MWCIScreenNavigator sends it. Values changed with the arrows but not accepted are
        /// therefore dropped on the next draw. Each case loads iWorkingVariable and, where the
        /// field shows text, rebuilds sTextList[0] from the matching label list or part list.
        /// </summary>
        private void BuildVariables()
        {
            // Screens without a field are skipped entirely.
            if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions.Count != 0)
            {
                switch (GlobalVariables.bActiveMWCIScreen)
                {
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable:
                        // The working value holds the whole sensor-enable byte, and only the
                        // display reads bit 0. With bSensorEnable 0x0B (1011 binary) this screen
                        // shows Y, and the voltage (0x2), wire (0x4) and gas (0x8) screens show Y,
                        // N and Y.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
                        if ((GlobalVariables.objActiveGeneralTable.bSensorEnable & 0x1) != 0)
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                        }
                        else
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                        }
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable:
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
                        if ((GlobalVariables.objActiveGeneralTable.bSensorEnable & 0x2) != 0)
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                        }
                        else
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                        }
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable:
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
                        if ((GlobalVariables.objActiveGeneralTable.bSensorEnable & 0x4) != 0)
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                        }
                        else
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                        }
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable:
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bSensorEnable;
                        if ((GlobalVariables.objActiveGeneralTable.bSensorEnable & 0x8) != 0)
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                        }
                        else
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                        }
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection:
                        // bGasType picks the label; a stored 2 shows the third entry of
                        // lGasTypeList.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bGasType;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lGasTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                        break;
                    // Shows the current GlobalVariables.sIPAdress each time the screen is opened.
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ipaddressview:
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.sIPAdress);
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection:
                        // Any non-zero enable value shows Y.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable;
                        if (GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable != 0)
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                        }
                        else
                        {
                            GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                        }
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection:
                        // Shows the lPTTypeList label at index bOperationalMode.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActiveGeneralTable.bOperationalMode;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection:
                        // Shows the lPTStartTypeList label at index bPartStartSelect.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.objActivePartGeneralTable.bPartStartSelect;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTStartTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection:
                        // Restarts the chooser at the first part and resets its upper limit to the
                        // current list size, so a part list that has grown since loading can be
                        // fully reached.
                        GlobalVariables.iMWCIDisplayPartIndex = 0;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.iMWCIDisplayPartIndex;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lActivePartList[GlobalVariables.iMWCIDisplayPartIndex].sPartName.ToString());
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue =  GlobalVariables.lActivePartList.Count - 1;
                         break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount:
                        // Loads the weld count of the part chosen on the selection screen
                        // (iMWCIPartSelectIndex); DisplayScreenVariables prints this number
                        // directly.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lActivePartList[GlobalVariables.iMWCIPartSelectIndex].usNumberOfWelds;
                        break;
                    // Nothing to load for these run screens.
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select:
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_display:
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_select:
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display:
                        // Same reset as the setup part chooser, for run-time part selection.
                        GlobalVariables.iMWCIDisplayPartIndex = 0;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.iMWCIDisplayPartIndex;                      
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lActivePartList[GlobalVariables.iMWCIDisplayPartIndex].sPartName.ToString());
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue = GlobalVariables.lActivePartList.Count - 1;
                        break;
                    case GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_display:
                        // Restarts the part-tracking page cycle at page 0.
                        GlobalVariables.bPartTrackingDisplayState = 0;
                        break;
                    default:

                        break;

                }
            }
        }
        /// <summary>
        /// Sends the active screen's field as a 0x84 display frame over the template already drawn.
        /// Each branch fixes its body length and writes it into the header before the body, so the
        /// bytes written must equal that count or the checksum and framing no longer agree.
        /// Branches differ by how the text is made: fixed text, one Y/N character, a 16-character
        /// label, the IP address, part ID and name, a number, or two generated lines.
        /// </summary>
        private void DisplayScreenVariables()
        {
            if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions.Count != 0)
            {
                // Fixed-text screens: the version text on the power-up screen and on the version
                // display.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_powerup_screen || GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_version)
                {
                    int iTxStart;
                    int iLength;
                    byte bData;
                    int j;
                    string sTemp;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 10 bytes: two zero bytes, command 1, position, length 5 and the
                    // five characters of "04.15".
                    iLength = 10;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // Position and length come from the screen's field definition, for example 75
                    // and 5 on power-up.
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    sTemp = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0];

                    // Exactly bDisplayLength characters are sent, so the text must be at least
                    // that long.
                    for (j = 0; j < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }

                    // Checksum sums from the ID through the last body byte (iLength + 4 bytes),
                    // and the cast keeps its low byte.
                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // Every frame ends in 0x55, the trailer the receive side also checks.
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }
                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection)
                {
                    // Y/N screens, the four sensor enables and the part-tracking enable, send one
                    // character.
                    int iTxStart;
                    int iLength;
                    byte bData;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 6 bytes: two zero bytes, command 1, position, length 1 and the Y
                    // or N.
                    iLength = 6;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    string sTemp = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0];

                            // Only the first character of the text is sent, matching the
                            // one-column field.
                            GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[0];
                            GlobalVariables.bMWCISendBuffer.NextWrite();


                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }
                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection
                    || GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection
                    || GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection)
                {
                    // Label screens, gas type, operation mode and start mode, each send a full
                    // 16-character line.
                    int iTxStart;
                    int iLength;
                    byte bData;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 21 bytes: one zero byte, command 1, position, length, 16 label
                    // characters and a trailing zero.
                    iLength = 21;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    string sTemp = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0];
                    // The list labels are exactly 16 characters, matching bDisplayLength 16 on
                    // these screens.
                    for (int j = 0; j < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }

                    GlobalVariables.bMWCISendBuffer.Value = 0;//Pad
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }
                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ipaddressview)
                {
                    // IP screen: the address text can be shorter than the 15-column field.
                    int iTxStart;
                    int iLength;
                    byte bData;

                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 20 bytes: zero, command 1, position, length, 15 address columns
                    // and the zero pad. This count holds when the address is 15 characters or
                    // fewer.
                    iLength = 20;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    string sTemp = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0];

                    // Every character of the address is sent, then spaces fill the remaining
                    // columns.
                    for (int j = 0; j < sTemp.Length; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }

                    // Pads a short address with spaces up to 15; an 11-character address gets 4
                    // spaces, which keeps the body at 20 bytes.
                    if (sTemp.Length < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength)
                    {
                        for (int j = 0; j < (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength - sTemp.Length); j++)
                        {
                            GlobalVariables.bMWCISendBuffer.Value = 0x20;
                            GlobalVariables.bMWCISendBuffer.NextWrite();
                        }
                    }
                    GlobalVariables.bMWCISendBuffer.Value = 0;//Pad      
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }
                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display)
                {
                    // Part chooser screens show the part at the working position as its ID, a
                    // colon and its name.
                    int iTxStart;
                    int iLength;
                    byte bData;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 21 bytes: zero, command 1, position, length 16, 16 characters of
                    // text and the zero pad.
                    iLength = 21;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The working value is cast to byte before indexing, so positions are taken
                    // modulo 256. ID 3 with name "Bracket" becomes "3:Bracket".
                    string sTemp = GlobalVariables.lActivePartList[(byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable].usPartID.ToString();
                    sTemp += ":";
                    sTemp += GlobalVariables.lActivePartList[(byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable].sPartName.ToString(); 
            
                    int iPartNameLength = 0;
                    iPartNameLength = sTemp.Length;

                    // Text longer than 16 characters is cut to 16, so the body stays 21 bytes.
                    if (iPartNameLength > 16)
                    {
                        iPartNameLength = 16;
                    }

                    for (int j = 0; j < iPartNameLength; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }

                    // Shorter text is padded with spaces to the 16-column field; "3:Bracket", 9
                    // characters, gets 7 spaces.
                    if (iPartNameLength < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength)
                    {
                        for (int j = 0; j < (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength - iPartNameLength); j++)
                        {
                            GlobalVariables.bMWCISendBuffer.Value = 0x20;
                            GlobalVariables.bMWCISendBuffer.NextWrite();
                        }
                    }

                    GlobalVariables.bMWCISendBuffer.Value = 0;//Pad      
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }

                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount)
                {
                    // Weld count screen: the number in the working value, left-aligned in five
                    // columns.
                    int iTxStart;
                    int iLength;
                    byte bData;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 10 bytes: zero, command 1, position, length 5, five columns and
                    // the zero pad.
                    iLength = 10;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLocation;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // Plain decimal text, so 125 gives "125" followed by 2 spaces; the 0..2000
                    // range keeps it within five characters.
                    string sTemp = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable.ToString();
                    for (int j = 0; j < sTemp.Length; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }
                    if (sTemp.Length < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength)
                    {
                        for (int j = 0; j < (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bDisplayLength - sTemp.Length); j++)
                        {
                            GlobalVariables.bMWCISendBuffer.Value = 0x20;
                            GlobalVariables.bMWCISendBuffer.NextWrite();
                        }
                    }


                    GlobalVariables.bMWCISendBuffer.Value = 0;//Pad      
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                }
                else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_display)
                {
                    // Status display: two lines built here, the current part's name and the active
                    // weld's ID, each sent as its own display command at positions 0 and 64.
                    int iTxStart;
                    int iLength;
                    byte bData;
                    iLength = 0;

                    //Message Start
                    iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
                    bData = 0xAA;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x84;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // The body is 39 bytes: a leading zero, then twice command 1, position, length
                    // 16 and 16 characters.
                    iLength = 39;
                    GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x0;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();

                    GlobalVariables.bMWCISendBuffer.Value = 0;//clear for now
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 0;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 16;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    // "Part ID:" takes 8 columns, leaving 8 for the part name before the cut at
                    // 16.
                    string sTemp = "Part ID:";
                    sTemp += GlobalVariables.objCurrentPart.sPartName.ToString();
                    int iPartNameLength = 0;
                    iPartNameLength = sTemp.Length;

                    if (iPartNameLength > 16)
                    {
                        iPartNameLength = 16;
                    }

                    for (int j = 0; j < iPartNameLength; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }
                   
                    if (iPartNameLength < 16)
                    {
                        for (int j = 0; j < (16 - iPartNameLength); j++)
                        {
                            GlobalVariables.bMWCISendBuffer.Value = 0x20;
                            GlobalVariables.bMWCISendBuffer.NextWrite();
                        }
                    }

                    GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 64;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    GlobalVariables.bMWCISendBuffer.Value = 16;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    sTemp = "Weld ID:";
                    // Appends the active weld's numeric ID as decimal text, giving for example
                    // "Weld ID:3", which is then padded to 16.
                    sTemp += GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldID;

                    iPartNameLength = sTemp.Length;

                    if (iPartNameLength > 16)
                    {
                        iPartNameLength = 16;
                    }

                    for (int j = 0; j < iPartNameLength; j++)
                    {
                        GlobalVariables.bMWCISendBuffer.Value = (byte)sTemp[j];
                        GlobalVariables.bMWCISendBuffer.NextWrite();
                    }

                    if (iPartNameLength < 16)
                    {
                        for (int j = 0; j < (16 - iPartNameLength); j++)
                        {
                            GlobalVariables.bMWCISendBuffer.Value = 0x20;
                            GlobalVariables.bMWCISendBuffer.NextWrite();
                        }
                    }

                    bData = (byte)Checksum(iTxStart, iLength);
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                    bData = 0x55;
                    GlobalVariables.bMWCISendBuffer.Value = bData;
                    GlobalVariables.bMWCISendBuffer.NextWrite();
                  }
            }
        }


        /// <summary>
        /// Sends whatever screen is pending in bActiveMWCIDisplayScreen. An ordinary screen is
        /// drawn once (template, fresh field values, then the field), after which the pending value
        /// is cleared. The two live pages are not cleared, so each call redraws them from current
        /// weld or part-tracking data until an event sets another screen.
        /// </summary>
        public void MWCIScreenNavigator()
        {
            if (GlobalVariables.bActiveMWCIDisplayScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
            {
                if (GlobalVariables.bActiveMWCIDisplayScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_weld_display)
                {
                    RealTimeWeldDisplay();
                }
                else if (GlobalVariables.bActiveMWCIDisplayScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_tracking_display)
                {
                    PartTrackingRealTimeDisplay();
                }
                else
                {
                    // Order matters: the template frame writes both lines, BuildVariables reloads
                    // the field from settings, and only then is the field written over the
                    // template.
                    DisplayMWCIScreenTemplate();
                    BuildVariables();
                    DisplayScreenVariables();
                    // Clearing the pending screen stops the next call from sending the same frames
                    // again. bActiveMWCIScreen stays set, so buttons still use this screen's table
                    // entry.
                    GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen;
                }
            }
        }

        /// <summary>
        /// Steps the part-tracking page through fixed sequences of two-line pages, one step each
        /// time bPTScreenToggle has been set, clearing the toggle as it goes. Which sequence runs
        /// depends on clamp state, weld state and whether a first weld is done.
        /// GlobalVariables.bPartTrackingDisplayState is shared by all four sequences, and each
        /// sequence acts only on the state values listed in its own switch.
        /// </summary>
        private void PartTrackingRealTimeDisplay()
        {
            string stLine1;
            string stLine2;

            

            // Branch order: clamped and welding, clamped after a first weld, clamped before any
            // weld, and unclamped.
            if (GlobalVariables.objPartTracking.bClampState == true)
            {
                if (GlobalVariables.objWeldProcess.bWeldState == true)
                {
                    // The toggle is cleared as soon as it is seen, so each set of it advances
                    // exactly one page.
                    if (GlobalVariables.bPTScreenToggle == true)
                    {
                        GlobalVariables.bPTScreenToggle = false;
                        // The arc duration count is divided by 10 and shown with an s suffix, so
                        // 1234 appears as "0123.4s".
                        float fDuration = (float)(GlobalVariables.objWeldProcess.uiArcDuration / 10.0);

                        // While welding, two pages alternate: live averages with wire speed, then
                        // with gas flow.
                        switch (GlobalVariables.bPartTrackingDisplayState)
                        {
                            case 0:
                                // These widths give 16 characters for values under 1000 A and 100
                                // V: 215.4 A and 23.46 V give "    215A 23.5V  ". Larger values
                                // make the string longer, and the characters past 16 are not sent.
                                stLine1 = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.fCurrentAverage, GlobalVariables.objWeldProcess.fVoltageAverage);
                                stLine2 = string.Format(" {0:000}Ipm  {1:0000.0}s", GlobalVariables.objWeldProcess.fWireSpeedAverage, fDuration);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 1;
                                break;
                            case 1:
                                stLine1 = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.fCurrentAverage, GlobalVariables.objWeldProcess.fVoltageAverage);
                                stLine2 = string.Format(" {0:000}CFH  {1:0000.0}s", GlobalVariables.objWeldProcess.fGasFlowAverage, fDuration);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 0;
                                break;
                        }
                    }
                }
                else if (GlobalVariables.objPartTracking.bFirstWeldDone == true)
                {
                    // Clamped between welds after the first weld: twelve pages, 0 to 11, then back
                    // to 0.
                    if (GlobalVariables.bPTScreenToggle == true)
                    {
                        GlobalVariables.bPTScreenToggle = false;
                        float fDuration = (float)(GlobalVariables.objWeldProcess.uiArcDuration / 10.0);

                        switch (GlobalVariables.bPartTrackingDisplayState)
                        {
                            case 0:
                                stLine1 = string.Format("  Part Clamped  ");
                                // While a part is clamped the page shows one more than iPartCount,
                                // so a count of 4 shows "Part Count: 0005".
                                stLine2 = string.Format("Part Count: {0:0000}", GlobalVariables.objPartTracking.iPartCount + 1);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 1;
                                break;
                            case 1:
                                stLine1 = string.Format("Part ID: {0:0000}   ", GlobalVariables.usCurrentPartID);
                                // Valid welds so far against the expected number, three digits
                                // each, for example "Done 003 of 008 ".
                                stLine2 = string.Format("Done {0:000} of {1:000} ", GlobalVariables.objPartTracking.usNumberOfValidPartTrackingWelds, GlobalVariables.objPartTracking.usWorkingNumberOfWeldsExpected);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 2;
                                break;
                            case 2:
                                stLine1 = string.Format("  Weld Results  ");
                                // Names the weld just finished through
                                // sJoinStruct.iPreviousCompletedWeldIndex; page 11 later names the
                                // weld at usActiveWeldIndex.
                                stLine2 = string.Format("Weld ID: {0:000}    ", GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.sJoinStruct.iPreviousCompletedWeldIndex].usWeldID);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 3;
                                break;
                            case 3:
                                // Pages 3 and 4 use the global averages in the sSA structures, not
                                // the live averages shown while welding.
                                stLine1 = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.sSACurrent.fGlobalCurrentAverage, GlobalVariables.objWeldProcess.sSAVoltage.fGlobalVoltageAverage);
                                stLine2 = string.Format(" {0:000}Ipm  {1:0000.0}s", GlobalVariables.objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage, fDuration);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 4;
                                break;
                            case 4:
                                stLine1 = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.sSACurrent.fGlobalCurrentAverage, GlobalVariables.objWeldProcess.sSAVoltage.fGlobalVoltageAverage);
                                stLine2 = string.Format(" {0:000}CFH  {1:0000.0}s", GlobalVariables.objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage, fDuration);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 5;
                                break;
                            case 5:
                                // Wire and gas used by the last weld: 12.34 shows as
                                // "WireUsed:012.3in" and 0.5 as "GasUsed:000.50cf", both 16
                                // characters.
                                stLine1 = string.Format("WireUsed:{0:000.0}in", GlobalVariables.objWeldProcess.fWireUsedbyWeld);
                                stLine2 = string.Format("GasUsed:{0:000.00}cf", GlobalVariables.objWeldProcess.fGasUsedbyWeld);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 6;
                                break;
                            case 6:
                                // Pages 6 to 9 show Y when a bit is set in either usProcessFault
                                // or bSPProcessFault: 0x4 over current and 0x8 under current here,
                                // then 0x1 and 0x2 for voltage, 0x40 and 0x80 for wire speed, and
                                // 0x10 and 0x20 for gas flow.
                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0004) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0004) != 0))
                                {
                                    stLine1 = string.Format("Over Current: Y ");
                                }
                                else
                                {
                                    stLine1 = string.Format("Over Current: N ");
                                }

                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0008) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0008) != 0))
                                {
                                    stLine2 = string.Format("Under Current: Y");
                                }
                                else
                                {
                                    stLine2 = string.Format("Under Current: N");
                                }

                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 7;
                                break;
                            case 7:
                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0001) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0001) != 0))
                                {
                                    stLine1 = string.Format("Over Voltage: Y ");
                                }
                                else
                                {
                                    stLine1 = string.Format("Over Voltage: N ");
                                }

                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0002) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0002) != 0))
                                {
                                    stLine2 = string.Format("Under Voltage: Y");
                                }
                                else
                                {
                                    stLine2 = string.Format("Under Voltage: N");
                                }

                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 8;
                                break;
                            case 8:
                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0040) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0040) != 0))
                                {
                                    stLine1 = string.Format("Ovr Wire Speed:Y");
                                }
                                else
                                {
                                    stLine1 = string.Format("Ovr Wire Speed:N");
                                }

                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0080) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0080) != 0))
                                {
                                    stLine2 = string.Format("Udr Wire Speed:Y");
                                }
                                else
                                {
                                    stLine2 = string.Format("Udr Wire Speed:N");
                                }

                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 9;
                                break;
                            case 9:
                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0010) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0010) != 0))
                                {
                                    stLine1 = string.Format("Over Gas Flow: Y");
                                }
                                else
                                {
                                    stLine1 = string.Format("Over Gas Flow: N");
                                }

                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0020) != 0) || ((GlobalVariables.objWeldProcess.bSPProcessFault & 0x0020) != 0))
                                {
                                    stLine2 = string.Format("Under Gas Flow:Y");
                                }
                                else
                                {
                                    stLine2 = string.Format("Under Gas Flow:N");
                                }

                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 10;
                                break;
                            case 10:
                                // Arc time uses bits 0x400 and 0x800 of usProcessFault only.
                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0400) != 0))
                                {
                                    stLine1 = string.Format("Over Arc Time: Y");
                                }
                                else
                                {
                                    stLine1 = string.Format("Over Arc Time: N");
                                }

                                if (((GlobalVariables.objWeldProcess.usProcessFault & 0x0800) != 0))
                                {
                                    stLine2 = string.Format("Under Arc Time:Y");
                                }
                                else
                                {
                                    stLine2 = string.Format("Under Arc Time:N");
                                }

                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 11;
                                break;
                            case 11:
                                stLine1 = string.Format("   Next Weld    ");
                                // The last page names the next weld from usActiveWeldIndex and
                                // wraps the cycle to page 0.
                                stLine2 = string.Format("Weld ID: {0:000}    ", GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldID);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 0;
                                break;
                        }
                    }

                }
                else
                {
                    // Clamped but with no weld done yet: three pages.
                    if (GlobalVariables.bPTScreenToggle == true)
                    {
                        GlobalVariables.bPTScreenToggle = false;

                        switch (GlobalVariables.bPartTrackingDisplayState)
                        {
                            case 0:
                                stLine1 = string.Format("  Part Clamped  ");
                                stLine2 = string.Format("Part Count: {0:0000}", GlobalVariables.objPartTracking.iPartCount + 1);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                // Right after a clamp, page 0 is shown twice: the first pass
                                // clears bJustClamped and stays on 0, and the next pass moves on
                                // to page 1.
                                if (GlobalVariables.objPartTracking.bJustClamped == true)
                                {
                                    GlobalVariables.objPartTracking.bJustClamped = false;
                                    GlobalVariables.bPartTrackingDisplayState = 0;
                                }
                                else
                                {
                                    GlobalVariables.bPartTrackingDisplayState = 1;
                                }
                                break;
                            case 1:
                                stLine1 = string.Format("Part ID: {0:0000}   ", GlobalVariables.usCurrentPartID);
                                stLine2 = string.Format("Done {0:000} of {1:000} ", GlobalVariables.objPartTracking.usNumberOfValidPartTrackingWelds, GlobalVariables.objPartTracking.usWorkingNumberOfWeldsExpected);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 2;
                                break;
                            case 2:
                                stLine1 = string.Format("   Next Weld    ");
                                stLine2 = string.Format("Weld ID: {0:000}    ", GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].usWeldID);
                                UpdatePartTrackingDisplay(stLine1, stLine2);
                                GlobalVariables.bPartTrackingDisplayState = 0;
                                break;
                        }

                    }
                }
            }
            else
            {
                // Unclamped: eight pages, 0 to 7, summing up the part just released.
                if (GlobalVariables.bPTScreenToggle == true)
                {
                    GlobalVariables.bPTScreenToggle = false;
                    switch (GlobalVariables.bPartTrackingDisplayState)
                    {
                        case 0:
                            stLine1 = string.Format(" Part Unclamped ");
                            // No +1 here, unlike the clamped pages. The format yields 19
                            // characters and only the first 16 are sent, so the trailing spaces
                            // are dropped.
                            stLine2 = string.Format("Part Count: {0:0000}   ", GlobalVariables.objPartTracking.iPartCount );
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            // Just after release, page 0 is repeated once in the same way as just
                            // after a clamp.
                            if (GlobalVariables.objPartTracking.bJustUnClamped == true)
                            {
                                GlobalVariables.objPartTracking.bJustUnClamped = false;
                                GlobalVariables.bPartTrackingDisplayState = 0;
                            }
                            else
                            {
                                GlobalVariables.bPartTrackingDisplayState = 1;
                            }
                            break;
                        case 1:
                            stLine1 = string.Format("Part ID: {0:0000}   ", GlobalVariables.usCurrentPartID);
                            stLine2 = string.Format("Done {0:000} of {1:000} ", GlobalVariables.objPartTracking.usNumberOfValidPartTrackingWelds, GlobalVariables.objPartTracking.usWorkingNumberOfWeldsExpected);
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 2;
                            break;
                        case 2:
                            // Totals for the whole part from objPartTracking, not the last weld's
                            // usage.
                            stLine1 = string.Format("WireUsed:{0:000.0}in", GlobalVariables.objPartTracking.fTotalWire);
                            stLine2 = string.Format("GasUsed:{0:000.00}cf", GlobalVariables.objPartTracking.fTotalGas);
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 3;
                            break;
                        case 3:
                            // Pages 3 to 7 decode objPartTracking.iPartError: 0x1 missing welds,
                            // 0x2 process, 0x4 duration, 0x200 and 0x100 over and under wire used,
                            // 0x80 and 0x40 over and under arc time, 0x20 and 0x10 over and under
                            // clamp time.
                            if ((GlobalVariables.objPartTracking.iPartError & 0x0001) != 0)
                            {
                                stLine1 = string.Format(" Missing Welds! ");
                            }
                            else
                            {
                                stLine1 = string.Format(" All Welds Done ");
                            }

                            stLine2 = string.Format("Done {0:000} of {1:000} ", GlobalVariables.objPartTracking.usNumberOfValidPartTrackingWelds, GlobalVariables.objPartTracking.usWorkingNumberOfWeldsExpected);
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 4;
                        break;
                        case 4:
                            if ((GlobalVariables.objPartTracking.iPartError & 0x0002) != 0)
                            {
                                stLine1 = string.Format("Process Fault: Y");
                            }
                            else
                            {
                                stLine1 = string.Format("Process Fault: N");
                            }

                            if ((GlobalVariables.objPartTracking.iPartError & 0x0004) != 0)
                            {
                                stLine2 = string.Format("Duration Fault:Y");
                            }
                            else
                            {
                                stLine2 = string.Format("Duration Fault:N");
                            }
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 5;
                            break;
                        case 5:
                            
                            if ((GlobalVariables.objPartTracking.iPartError & 0x0200) != 0)
                            {
                                stLine1 = string.Format("Ovr Wire Used: Y");
                            }
                            else
                            {
                                stLine1 = string.Format("Ovr Wire Used: N");
                            }

                            if ((GlobalVariables.objPartTracking.iPartError & 0x0100) != 0)
                            {
                                stLine2 = string.Format("Udr Wire Used: Y");
                            }
                            else
                            {
                                stLine2 = string.Format("Udr Wire Used: N");
                            }
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 6;
                            break;
                        case 6:
                            
                            if ((GlobalVariables.objPartTracking.iPartError & 0x0080) != 0)
                            {
                                stLine1 = string.Format("Ovr Arc Time: Y ");
                            }
                            else
                            {
                                stLine1 = string.Format("Ovr Arc Time: N ");
                            }

                            if ((GlobalVariables.objPartTracking.iPartError & 0x0040) != 0)
                            {
                                stLine2 = string.Format("Udr Arc Time: Y ");
                            }
                            else
                            {
                                stLine2 = string.Format("Udr Arc Time: N ");
                            }
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            GlobalVariables.bPartTrackingDisplayState = 7;
                            break;
                        case 7:
                            

                            if ((GlobalVariables.objPartTracking.iPartError & 0x0020) != 0)
                            {
                                stLine1 = string.Format("Ovr Clamp Time:Y");
                            }
                            else
                            {
                                stLine1 = string.Format("Ovr Clamp Time:N");
                            }

                            if ((GlobalVariables.objPartTracking.iPartError & 0x0010) != 0)
                            {
                                stLine2 = string.Format("Udr Clamp Time:Y");
                            }
                            else
                            {
                                stLine2 = string.Format("Udr Clamp Time:N");
                            }
                            UpdatePartTrackingDisplay(stLine1, stLine2);
                            // Wraps back to page 0 after the clamp-time page.
                            GlobalVariables.bPartTrackingDisplayState = 0;
                            break;

                    }

                }
            }

        }

        /// <summary>
        /// Picks one of four live weld pages: live averages while welding, otherwise the global
        /// averages. Each shows wire speed when bScreenToggle is false and gas flow when it is
        /// true; the toggle is only read here.
        /// </summary>
        private void RealTimeWeldDisplay()
        {

            if (GlobalVariables.objWeldProcess.bWeldState)
            {
                if (GlobalVariables.bScreenToggle == false)
                {
                    UpdateRealTimeDisplay(1);
                }
                else
                {
                    UpdateRealTimeDisplay(2);
                }

            }
            else
            {
                if (GlobalVariables.bScreenToggle == false)
                {
                    UpdateRealTimeDisplay(3);
                }
                else
                {
                    UpdateRealTimeDisplay(4);
                }
            }
        }

        /// <summary>
        /// Sends a complete two-line page as one 0x84 frame. Both strings must have at least 16
        /// characters, because exactly 16 of each are sent; longer strings are cut at 16.
        /// </summary>
        private void UpdatePartTrackingDisplay(string sTempFirstLine, string sTempSecondLine)
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x84;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            // The body is 39 bytes: a leading 0, then twice command 1, position, length 16 and 16
            // characters.
            iLength = 39;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            GlobalVariables.bMWCISendBuffer.Value = 0;//clear all screens
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();


            GlobalVariables.bMWCISendBuffer.Value = 0;//Line one start character
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            for (int j = 0; j < 16; j++)
            {
                GlobalVariables.bMWCISendBuffer.Value = (byte)sTempFirstLine[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 64;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            for (int j = 0; j < 16; j++)
            {
                GlobalVariables.bMWCISendBuffer.Value = (byte)sTempSecondLine[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }
        /// <summary>
        /// Formats and sends one live weld page for bScreenType 1 to 4; any value above 3 gets the
        /// global gas-flow page. The frame uses the same 39-byte two-line body as
        /// UpdatePartTrackingDisplay.
        /// </summary>
        private void UpdateRealTimeDisplay(byte bScreenType)
        {
            int iTxStart;
            int iLength;
            byte bData;
            // Same divide-by-10 duration display as the part-tracking pages.
            float fDuration = (float)(GlobalVariables.objWeldProcess.uiArcDuration / 10.0);

            string sTempFirstLine;
            string sTempSecondLine;

            if (bScreenType == 1)
            {
                sTempFirstLine = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.fCurrentAverage, GlobalVariables.objWeldProcess.fVoltageAverage);
                sTempSecondLine = string.Format(" {0:000}Ipm  {1:0000.0}s", GlobalVariables.objWeldProcess.fWireSpeedAverage, fDuration);

            }
            else if (bScreenType == 2)
            {
                sTempFirstLine = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.fCurrentAverage, GlobalVariables.objWeldProcess.fVoltageAverage);
                sTempSecondLine = string.Format(" {0:000}CFH  {1:0000.0}s", GlobalVariables.objWeldProcess.fGasFlowAverage, fDuration);

            }
            else if (bScreenType == 3)
            {
                // Types 3 and 4 read the sSA global averages, the ones used when no weld is
                // running.
                sTempFirstLine = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.sSACurrent.fGlobalCurrentAverage, GlobalVariables.objWeldProcess.sSAVoltage.fGlobalVoltageAverage);
                sTempSecondLine = string.Format(" {0:000}Ipm  {1:0000.0}s", GlobalVariables.objWeldProcess.sSAWireSpeed.fGlobalWireSpeedAverage, fDuration);
            }
            else
            {
                sTempFirstLine = string.Format("    {0:000}A {1:00.0}V  ", GlobalVariables.objWeldProcess.sSACurrent.fGlobalCurrentAverage, GlobalVariables.objWeldProcess.sSAVoltage.fGlobalVoltageAverage);
                sTempSecondLine = string.Format(" {0:000}CFH  {1:0000.0}s", GlobalVariables.objWeldProcess.sSAGasFlow.fGlobalGasFlowAverage, fDuration);
            }

            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x84;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 39;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            GlobalVariables.bMWCISendBuffer.Value = 0;//clear all screens
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();


            GlobalVariables.bMWCISendBuffer.Value = 0;//Line one start character
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            for (int j = 0; j < 16; j++)
            {
                GlobalVariables.bMWCISendBuffer.Value = (byte)sTempFirstLine[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 64;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            for (int j = 0; j < 16; j++)
            {
                GlobalVariables.bMWCISendBuffer.Value = (byte)sTempSecondLine[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }

        /// <summary>
        /// Acts on one device event taken from an ID 0x02 frame. Some events change part tracking
        /// or weld gating directly. Others move the active screen and set bActiveMWCIDisplayScreen
        /// so MWCIScreenNavigator draws it later, and the arrow events edit the current field and
        /// resend it at once. Unknown event codes are ignored.
        /// </summary>
        private void MWCIOperationsEventHandler(byte bEventType, byte bEventState)
        {
            byte bEvent = bEventType;

            switch (bEvent)
            {
                // Clamp input from the device starts or ends a part only with the key in run
                // position, operational mode 3 or 4, start select 2, and no weld running.
                case 1: //part clamp
                   
                    if (bMWCIKeyState == 1)
                    {
                        if ((GlobalVariables.objActiveGeneralTable.bOperationalMode == 3 || GlobalVariables.objActiveGeneralTable.bOperationalMode == 4))
                        {
                            if (GlobalVariables.objActivePartGeneralTable.bPartStartSelect == 2 && !GlobalVariables.objWeldProcess.bWeldState)
                            {

                                // Edge detection: a clamp (state 1) only counts when the last
                                // accepted state was released, and a release (state 0) only when
                                // it was clamped, so repeats of either do nothing. Other state
                                // values are ignored.
                                if (bMWCIPartClampState == 0)
                                {
                                    if (bEventState == 0x01)
                                    {
                                        bMWCIPartClampState = 1;
                                        GlobalVariables.objPartTracking.StartNewPart();
                                    }
                                }
                                else
                                {
                                    if (bEventState == 0x00)
                                    {
                                        bMWCIPartClampState = 0;
                                        GlobalVariables.objPartTracking.HandlePartTrackingEnd();
                                    }
                                }

                            }
                        }
                    }
                    
                    
                    break;
                // Key switch: 0 opens the setup tree and 1 the run tree; any other state leaves
                // everything unchanged.
                case 2: //keyswitch
                    if (bEventState == 0x00)
                    {
                        bMWCIKeyState = bEventState;
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_startup_setup_screen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    else if (bEventState == 0x01)
                    {
                        bMWCIKeyState = bEventState;
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_status_select;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;

                    }
                    break;
                // Menu Up follows the active screen's up target unless that target is
                // MWCI_no_screen.
                case 3: //menu up
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuUpPressScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
                    {
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuUpPressScreen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    break;
                // Menu Down works the same way with the down target.
                case 4: //menu down
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuDownPressScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
                    {
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuDownPressScreen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    break;
                // The field is committed before navigating, while bActiveMWCIScreen still names
                // the edit screen. Reversing the two would store from, or skip, the wrong screen.
                case 5: //button one
                    HandleVariableUpdate(bEvent);//select
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnButton1PressScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
                    {
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnButton1PressScreen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    break;
                // HandleVariableUpdate ignores event 6, so button 2 acts as Cancel or Next:
                // nothing is stored, and BuildVariables reloads the edited working value on the
                // next draw.
                case 6: //button two
                    HandleVariableUpdate(bEvent);//next
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnButton2PressScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
                    {
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnButton2PressScreen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    break;
                // Arrows change the working value and resend only the field, without redrawing the
                // template or reloading from settings.
                case 7: //up arrow
                    HandleUpArrow();
                    DisplayScreenVariables();
                    break;
                case 8: //down arrow
                    HandleDownArrow();
                    DisplayScreenVariables();
                    break;
                // The screen saver follows the Menu Down target, the same move as a Menu Down
                // press.
                case 9: //screen saver
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuDownPressScreen != GlobalVariables.SCREEN_DEFINITIONS.MWCI_no_screen)
                    {
                        GlobalVariables.bActiveMWCIScreen = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bOnMenuDownPressScreen;
                        GlobalVariables.bActiveMWCIDisplayScreen = GlobalVariables.bActiveMWCIScreen;
                    }
                    break;
                // Trigger enable toggles a part in operational mode 3 or 4 with start select 5. If
                // unclamped it starts a new part and sends solenoid 1; if clamped it ends the part
                // and sends solenoid 0. The clamp state read here is objPartTracking's, not this
                // handler's bMWCIPartClampState.
                case 10: //trigger enable
                    /* Operation and part tracking mode */
                    if ((GlobalVariables.objActiveGeneralTable.bOperationalMode == 3 || GlobalVariables.objActiveGeneralTable.bOperationalMode == 4))
                    {
                        if (GlobalVariables.objActivePartGeneralTable.bPartStartSelect == 5)
                        {
                            if (GlobalVariables.objPartTracking.bClampState == false)
                            {
                                GlobalVariables.objPartTracking.StartNewPart();
                                BuildMWCISolenoidControl(1);
                            }
                            else
                            {
                                GlobalVariables.objPartTracking.HandlePartTrackingEnd();
                                BuildMWCISolenoidControl(0);
                            }

                        }
                    }
                    break;
                // Trigger lock state 0 clears bIgnoreWeld; any other state sets it.
                case 11: //trigger lock
                    if (bEventState == 0x00)
                    {
                        //Stop ignoring the incoming weld request
                        GlobalVariables.objWeldProcess.bIgnoreWeld = false;
                    }
                    else
                    {
                        //Ignore the incoming weld request
                        GlobalVariables.objWeldProcess.bIgnoreWeld = true;
                    }
                    break;
                // Part change is refused while objPartTracking reports a clamped part.
                case 12: //button three
                    if (GlobalVariables.objPartTracking.bClampState == false) //cant change part if clamped
                    {
                        HandlePartSelectIncrement();
                    }
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Steps to the next part ID and makes it current, wrapping to 1 when the next ID is not in
        /// lActivePartList. Only ID + 1 is searched, so a gap ends the cycle: with parts 1, 2 and
        /// 5, pressing from 2 tries 3, finds nothing and returns to 1, so 5 is never reached this
        /// way. The new ID is then shown on the two-digit display.
        /// </summary>
        private void HandlePartSelectIncrement()
        {
            string sTemp;
            byte bTemp;
            byte bTemp2;
            
            // Counting continues from this handler's own counter, whatever usCurrentPartID is.
            usMWCIPartID++;
            bool bFound = false;

            for (int i = 0; i < GlobalVariables.lActivePartList.Count; i++)
            {
                if (GlobalVariables.lActivePartList[i].usPartID == usMWCIPartID)
                {
                    bFound = true;
                    break;
                }
            }
            if (bFound)
            {
                 GlobalVariables.usCurrentPartID = usMWCIPartID;
                 GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                // A part with no welds gets GeneralStatic.TemporaryWeldandSchedule called after it
                // is copied.
                if (GlobalVariables.objCurrentPart.usNumberOfWelds == 0)
                {
                    GeneralStatic.TemporaryWeldandSchedule();
                }
                // Split into ones and tens as in the frame handler; ID 12 sends 2, then 1.
                sTemp = usMWCIPartID.ToString("00");
                bTemp = (byte)(sTemp[1] - '0');
                bTemp2 = (byte)(sTemp[0] - '0');

                BuildMWCITwoDigitDisplay(bTemp, bTemp2);
            }
            else
            {
                // The wrap target is ID 1 whether or not lActivePartList holds that ID.
                usMWCIPartID = 1;
                GlobalVariables.usCurrentPartID = usMWCIPartID;
                GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
                if (GlobalVariables.objCurrentPart.usNumberOfWelds == 0)
                {
                    GeneralStatic.TemporaryWeldandSchedule();
                }
                sTemp = usMWCIPartID.ToString("00");
                bTemp = (byte)(sTemp[1] - '0');
                bTemp2 = (byte)(sTemp[0] - '0');

                BuildMWCITwoDigitDisplay(bTemp, bTemp2);
            }
        }


        /// <summary>
        /// Up arrow. On the enable screens it sets the screen's bit and shows Y, with no change if
        /// the bit is already set. On list and number screens it adds 1 and wraps from the maximum
        /// to the minimum, except that the gas list wraps to 0. Only the working value and text
        /// change; nothing is stored until Accept.
        /// </summary>
        private void HandleUpArrow()
        {
            if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions.Count != 0)
            {
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable)
                {
                    // Bit 0 of the working copy of bSensorEnable; the other bits are left alone so
                    // Accept can write the whole byte back.
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x1) == 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable |= 0x1;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x2) == 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable |= 0x2;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x4) == 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable |= 0x4;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x8) == 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable |= 0x8;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                    }
                }
                // Gas index 8 wraps to 0, and the label for the new index is shown.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable += 1;
                    
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable > GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = 0;
                        
                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lGasTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // Part-tracking enable goes from 0 to 1 and stays at 1 if already set.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection)
                {
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable == 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = 1;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "Y";
                    }
                }
                // Mode 5 wraps to the minimum, 1.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable += 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable > GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue;
                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // Start select 8 wraps to 1.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable += 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable > GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue;
                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTStartTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // The part position wraps from Count - 1 to 0. The text list is only cleared,
                // because DisplayScreenVariables builds the ID:name text from the working position
                // itself.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable += 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable > GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue)
                {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue;
               }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();
         
                }
                // Weld count 2000 wraps to 0; the number shown is printed from the working value.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable += 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable > GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue;
                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                }
            }
        }

        /// <summary>
        /// Down arrow mirrors HandleUpArrow: enable screens clear their bit and show N, and list
        /// and number screens subtract 1 and wrap from the minimum to the maximum.
        /// </summary>
        private void HandleDownArrow()
        {
            if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions.Count != 0)
            {
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x1) != 0)
                    {
                        // Clears only bit 0, so 0x0B becomes 0x0A.
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable &= (~0x1);
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x2) != 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable &= (~0x2);
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x4) != 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable &= (~0x4);
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                    }
                }
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable)
                {
                    if ((GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable & 0x8) != 0)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable &= (~0x8);
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                    }
                }
                // Gas index 0 drops to -1, below the minimum, and wraps to 8.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable -= 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue;

                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lGasTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // Part-tracking enable goes from 1 to 0.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection)
                {
                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable == 1)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = 0;
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList[0] = "N";
                    }
                }
                // Mode 1 wraps to 5.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable -= 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue;

                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // Start select 1 wraps to 8.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable -= 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue;

                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Add(GlobalVariables.lPTStartTypeList[GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable]);
                }
                // Part position 0 wraps to Count - 1, the last part.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection ||
                    GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable -= 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue;

                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                }
                // Weld count 0 wraps to 2000.
                if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount)
                {
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable -= 1;

                    if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable < GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMinValue)
                    {
                        GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable = GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].uMWCI_minmax.sVariableInt.iMaxValue;

                    }
                    GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].sTextList.Clear();

                }
            }
        }

        /// <summary>
        /// Commits the active screen's working value to where it belongs, but only for button 1
        /// (event 5) on a modifiable field whose screen has bSelectOneStore set. Any other event, a
        /// read-only field or a screen without a field stores nothing.
        /// </summary>
        private void HandleVariableUpdate(byte bEventType)
        {
            if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions.Count != 0)
            {
                if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].bModifiable)
                {
                    if (bEventType == 5)//Select
                    {
                        if (GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].bSelectOneStore)
                        {
                            if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_currentenable ||
                                GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_voltageenable ||
                                GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_wireenable ||
                                GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_setup_gasenable)
                            {
                                // All four enable screens write the whole byte back. The working
                                // copy was loaded from bSensorEnable and only one bit changed, so
                                // the other three bits keep their values.
                                GlobalVariables.objActiveGeneralTable.bSensorEnable = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_gasselection)
                            {
                                // Stores the gas index; the byte cast keeps the low 8 bits, which
                                // covers the 0..8 range.
                                GlobalVariables.objActiveGeneralTable.bGasType = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptenableselection)
                            {
                                GlobalVariables.objActivePartGeneralTable.bARCAgentPartTrackingEnable = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptmodeselection)
                            {
                                GlobalVariables.objActiveGeneralTable.bOperationalMode = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptstartselection)
                            {
                                GlobalVariables.objActivePartGeneralTable.bPartStartSelect = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartselection)
                            {
                                // Records which part position later weld-count edits apply to.
                                GlobalVariables.iMWCIPartSelectIndex = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_ptpartweldcount)
                            {
                                // Writes the new weld count into the chosen part, then rebuilds
                                // that part's welds and database rows.
                                GlobalVariables.lActivePartList[GlobalVariables.iMWCIPartSelectIndex].usNumberOfWelds = (ushort)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable;
                                UpdatePartListandDatabase();
                            }
                            else if (GlobalVariables.bActiveMWCIScreen == GlobalVariables.SCREEN_DEFINITIONS.MWCI_run_part_display)
                            {

                                // Selects the ID of the part shown at the list position.
                                GlobalVariables.usCurrentPartID = GlobalVariables.lActivePartList[(byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].lMWCIScreenVariableDefinitions[0].iWorkingVariable].usPartID;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Rewrites the part chosen through iMWCIPartSelectIndex after its weld count changes. Its
        /// part row is deleted and written again, its weld list is emptied and refilled with
        /// default welds numbered from 1, and each weld gets one default schedule, each written to
        /// the database as it is made. A count of 0 still produces one default weld with ID 1.
        /// </summary>
        private void UpdatePartListandDatabase()
        {
            ushort usPartIDToBeUpdated;
            ushort usPartWeldsToBeUpdated;
            bool bFound = false;
            int ipsIndex = 0;
            int i;

            // ID and count are captured first, and the list is then searched by ID, so the part
            // rewritten is the first one with that ID.
            usPartIDToBeUpdated = GlobalVariables.lActivePartList[GlobalVariables.iMWCIPartSelectIndex].usPartID;
            usPartWeldsToBeUpdated = GlobalVariables.lActivePartList[GlobalVariables.iMWCIPartSelectIndex].usNumberOfWelds;
            for (i = 0; i < GlobalVariables.lActivePartList.Count; i++)
            {
                if (GlobalVariables.lActivePartList[i].usPartID == usPartIDToBeUpdated)
                {
                            bFound = true;
                            ipsIndex = i;

                            // The old part row is deleted as soon as the part is found, before the
                            // new configuration is written below.
                            GlobalVariables.objDLPartTable.DeleteSpecificPartFromTblPart(usPartIDToBeUpdated);
                            break;
                }
            }

            if (bFound)
            {
                GlobalVariables.lActivePartList[ipsIndex].usNumberOfWelds = usPartWeldsToBeUpdated;
                GlobalVariables.objDLPartTable.WritePartConfigDownloadMessageToDatabase(GlobalVariables.lActivePartList[ipsIndex]);
                // Emptying the list first keeps weld positions equal to loop indexes, which the
                // schedule step relies on when it uses lWeldList[i].
                GlobalVariables.lActivePartList[ipsIndex].lWeldList.Clear();
                if (usPartWeldsToBeUpdated != 0)
                {
               
                    // Weld IDs and numbers run from 1 to the count, so a count of 3 makes welds 1,
                    // 2 and 3, each with its own table row and schedule.
                    for (i = 0; i < usPartWeldsToBeUpdated; i++ )
                    {
                        TablePart tempTablePart = new TablePart();

                        // Called on every pass with the same count and part ID.
                        tempTablePart.UpdateTablePart(usPartWeldsToBeUpdated, GlobalVariables.lActivePartList[ipsIndex].usPartID);
                        //Create Tables

                        TableWeld tempTableWeld = new TableWeld();
                        tempTableWeld.InitWeldTableToDefaults();
                        tempTableWeld.usPartID = GlobalVariables.lActivePartList[ipsIndex].usPartID;
                        tempTableWeld.usWeldID = (ushort)(i + 1);
                        tempTableWeld.usWeldNumber = (ushort)(i + 1);
                        tempTableWeld.WriteTableWeld();
                        Weld tempWeld = new Weld();
                        // The in-memory weld is built from the table row just written, so it
                        // starts with the same default settings.
                        tempWeld = tempTableWeld.CopyTableWeldSettingsToWeld(tempWeld);
                        GlobalVariables.lActivePartList[ipsIndex].lWeldList.Add(tempWeld);

                        TableWeldSchedule tempTableWeldSchedule = new TableWeldSchedule();
                        tempTableWeldSchedule.InitWeldScheduleTableToDefaults();
                        tempTableWeldSchedule.usPartID = GlobalVariables.lActivePartList[ipsIndex].usPartID;
                        tempTableWeldSchedule.usWeldID = (ushort)(i + 1);
                        tempTableWeldSchedule.WriteTableWeldSchedule();
                        WeldSchedule tempWeldSchedule = new WeldSchedule();

                        tempWeldSchedule = tempTableWeldSchedule.CopyTableWeldScheduleSettingsToWeldSchedule(tempWeldSchedule);
                        // Attaches the schedule to the weld added in this pass.
                        GlobalVariables.lActivePartList[ipsIndex].lWeldList[i].lScheduleList.Add(tempWeldSchedule);
                    }
                }
                else
                {
                    // A count of 0 still creates one weld, ID and number 1, with one schedule, so
                    // the weld list is not left empty.
                    TablePart tempTablePart = new TablePart();

                    tempTablePart.UpdateTablePart(usPartWeldsToBeUpdated, GlobalVariables.lActivePartList[ipsIndex].usPartID);
                
                    TableWeld tempTableWeld = new TableWeld();
                    tempTableWeld.InitWeldTableToDefaults();
                    tempTableWeld.usPartID = GlobalVariables.lActivePartList[ipsIndex].usPartID;
                    tempTableWeld.usWeldID = 1;
                    tempTableWeld.usWeldNumber = 1;
                    tempTableWeld.WriteTableWeld();
                    Weld tempWeld = new Weld();
                    tempWeld = tempTableWeld.CopyTableWeldSettingsToWeld(tempWeld);
                    GlobalVariables.lActivePartList[ipsIndex].lWeldList.Add(tempWeld);

                    TableWeldSchedule tempTableWeldSchedule = new TableWeldSchedule();
                    tempTableWeldSchedule.InitWeldScheduleTableToDefaults();
                    tempTableWeldSchedule.usPartID = GlobalVariables.lActivePartList[ipsIndex].usPartID;
                    tempTableWeldSchedule.usWeldID = 1;
                    tempTableWeldSchedule.WriteTableWeldSchedule();
                    WeldSchedule tempWeldSchedule = new WeldSchedule();

                    tempWeldSchedule = tempTableWeldSchedule.CopyTableWeldScheduleSettingsToWeldSchedule(tempWeldSchedule);
                    GlobalVariables.lActivePartList[ipsIndex].lWeldList[0].lScheduleList.Add(tempWeldSchedule);
                }
            }
        }


        /// <summary>
        /// Sends the active screen's two template lines as one 0x84 frame with a 39-byte body: a
        /// leading 5, then twice command 1, position (0, then 64), length 16 and 16 characters.
        /// sDisplayLine1 and sDisplayLine2 must hold at least 16 characters; any extra characters
        /// are not sent.
        /// </summary>
        private void DisplayMWCIScreenTemplate()
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x84;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 39;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            GlobalVariables.bMWCISendBuffer.Value = 5;//clear all screens
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();

            GlobalVariables.bMWCISendBuffer.Value = 0;//Line one start character
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            for (int j = 0; j < 16; j++)
            {
                // Characters are cast straight to bytes, so each template character becomes a
                // single byte on the link.
                GlobalVariables.bMWCISendBuffer.Value = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].sDisplayLine1[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            GlobalVariables.bMWCISendBuffer.Value = 1;//Display Custom Text
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 64;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            GlobalVariables.bMWCISendBuffer.Value = 16;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            
            for (int j = 0; j < 16; j++)
            {
                GlobalVariables.bMWCISendBuffer.Value = (byte)GlobalVariables.lMWCIScreenList[(int)GlobalVariables.bActiveMWCIScreen].sDisplayLine2[j];
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }
            
            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }

        /// <summary>
        /// Sends ID 0x80 with a 6-byte all-zero body. The checksum is 0x80 + 0x00 + 0x06 + 0x00 =
        /// 0x86, because the zero body adds nothing.
        /// </summary>
        public void BuildMWCIPowerUpReport()
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x80;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 6;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            // Six zero bytes, matching the length of 6 already written to the header.
            for (int j = 0; j < 6; j++)
            {
                bData = 0x0;
                GlobalVariables.bMWCISendBuffer.Value = bData;
                GlobalVariables.bMWCISendBuffer.NextWrite();
            }

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }
        /// <summary>
        /// Sends ID 0x81 with an empty body, so the checksum covers only the four header bytes
        /// after 0xAA: 0x81 + 0 + 0 + 0 = 0x81. MWCIMessageHandler handles ID 0x01 frames as status
        /// reports.
        /// </summary>
        public void BuildMWCIStatusRequest()
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x81;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 0;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }

        /// <summary>
        /// Sends ID 0x82 with the one-byte bStackLight value. For value 3 the checksum is 0x82 + 0
        /// + 1 + 0 + 3 = 0x86.
        /// </summary>
        public void BuildMWCIStackLightState(byte bStackLight)
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x82;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 1;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = bStackLight;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }

        /// <summary>
        /// Sends ID 0x85 with the one-byte bTriggerLock value; for value 1 the checksum is 0x85 + 1
        /// + 1 = 0x87.
        /// </summary>
        public void BuildMWCITriggerControl(byte bTriggerLock)
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x85;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 1;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = bTriggerLock;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }
        /// <summary>
        /// Sends ID 0x83 with the one-byte bSolenoidControl. This class sends 0 on power-up and
        /// when trigger enable ends a part, and 1 when trigger enable starts one. For 1 the
        /// checksum is 0x83 + 1 + 1 = 0x85.
        /// </summary>
        public void BuildMWCISolenoidControl(byte bSolenoidControl)
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x83;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 1;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = bSolenoidControl;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }
        /// <summary>
        /// Sends ID 0x86 with two digit values, ones first and then tens, as the callers in this
        /// class split them. For part 12 the body is 02 01 and the checksum is 0x86 + 2 + 2 + 1 =
        /// 0x8B.
        /// </summary>
        public void BuildMWCITwoDigitDisplay(byte bDig0, byte bDig1)
        {
            int iTxStart;
            int iLength;
            byte bData;
            iLength = 0;

            //Message Start
            iTxStart = GlobalVariables.bMWCISendBuffer.CurrentWriteIndex;
            bData = 0xAA;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x86;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            iLength = 2;
            GlobalVariables.bMWCISendBuffer.Value = (byte)iLength;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = bDig0;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = bDig1;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

            bData = (byte)Checksum(iTxStart, iLength);
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();
            bData = 0x55;
            GlobalVariables.bMWCISendBuffer.Value = bData;
            GlobalVariables.bMWCISendBuffer.NextWrite();

        }

        /// <summary>
        /// Sums an outgoing frame already written to the send buffer. It skips the 0xAA at
        /// iStartIndex and adds the next iLength + 4 bytes (ID, zero byte, two length bytes and
        /// body), stepping with the buffer's own NextTempIndex. It returns the full sum; callers
        /// keep the low byte, which is what ChecksumFooter expects on incoming frames. It reads the
        /// bytes back, so it must be called after the whole body is written.
        /// </summary>
        private int Checksum(int iStartIndex, int iLength)
        {
            int iSum = 0;

            // The four header bytes after 0xAA are added to the body length.
            iLength += 4;

            // Steps past the 0xAA start byte, which is not summed.
            iStartIndex = GlobalVariables.bMWCISendBuffer.NextTempIndex(iStartIndex);

            for (int i = 0; i < iLength; i++)
            {
                iSum += GlobalVariables.bMWCISendBuffer.GetDataAtLocation(iStartIndex);
                iStartIndex = GlobalVariables.bMWCISendBuffer.NextTempIndex(iStartIndex);
            }
            // The sum can exceed 255 for a long text body; the (byte) cast at each call site keeps
            // only the low 8 bits.
            return iSum;
        }

     
    }

}
