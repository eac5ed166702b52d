/*
 * Drives the weld monitoring module end to end. Most tests start the module, connect a PLC gateway
 * socket and a PC client socket, send binary PC frames and comma-separated PLC lines, and then
 * assert on the PC frames, PLC lines and power source messages that come back. The frame builders
 * pack fields with Bytes and Text. Expect and Drain read PC frames and answer alive requests as
 * they go, so the link stays up. Csv and CsvUntil read PLC lines. The module keeps its state in
 * static GlobalVariables, so each step depends on what earlier frames set; the parser and clock
 * tests call the handler and clock objects directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using WeldMonitoringModule;
using Xunit;

namespace Tests.Wmm
{
    /// <summary>
    /// W07 part start/end and selection, W08 weld-sequence buttons, W09 operator and admin
    /// messages, W11 the PLC gateway link (ASCII CSV on 9897). The parts are downloaded through the
    /// PC client's part (16), reduced weld (42) and part-tracking general (0x12) frames.
    /// </summary>
    public class W07_W11Tests : WmmTest
    {
        /// <summary>
        /// Power source message IDs for WaitForPowerSource. As the tests assert them, the part
        /// result payload starts with the two-byte part ID, and torch control is one byte: 0
        /// enabled, 1 disabled.
        /// </summary>
        const int PartResult = GlobalVariables.ItAxE_PartResult, Torch = GlobalVariables.ItAxE_TorchControl;

        // ---- PC client frames ----
        static byte[] Bytes(params object[] items)
        {
            // Concatenates fields by runtime type. Byte arrays are copied whole, and ushort and
            // float take 2 and 4 bytes in BitConverter's machine byte order. Anything else becomes
            // one byte through Convert.ToByte, which throws outside 0..255. A bare int literal is
            // therefore a one-byte field, so two-byte fields must be cast to ushort, as Weld does
            // for its durations.
            List<byte> b = new List<byte>();
            foreach (object o in items)
            {
                if (o is byte[]) b.AddRange((byte[])o);
                else if (o is ushort) b.AddRange(BitConverter.GetBytes((ushort)o));
                else if (o is float) b.AddRange(BitConverter.GetBytes((float)o));
                else b.Add(Convert.ToByte(o));
            }
            return b.ToArray();
        }

        static byte[] Text(string s, int n)
        {
            // Fixed-width field with the ASCII text first and zero padding after it, e.g.
            // Text("BC5", 20) gives three characters and then 17 zeros. A string longer than n
            // makes CopyTo throw.
            byte[] b = new byte[n];
            Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
            return b;
        }

        /// <summary>0x12: enable, 8 fault/spare bytes, start select, advanced settings, ..., part fault required.</summary>
        static byte[] PartTrackingGeneral(byte startSelect, byte advanced, byte faultRequired = 0)
        {
            // Positional layout: the 1 after the ID is the enable byte and eight zeros precede
            // start select. faultRequired is the second-to-last byte, which the held-off-start
            // test sets to 1.
            return Frame.New(0x12, 1, 0, 0, 0, 0, 0, 0, 0, 0, startSelect, advanced, 0, 0, 0, 0, 0, faultRequired, 0);
        }

        /// <summary>16: ID, weld count, alarm enable, arc time low, clamp time high, wire low, name, bar code, mode [, access level].</summary>
        static byte[] Part(ushort id, ushort welds, byte alarm = 0, float arcLow = 0, string name = "", int access = -1, float clampHigh = 1000f)
        {
            // The data is 2+2+1+4+4+4+20+20+1 = 58 bytes. The bar code is "BC" plus the ID, which
            // the part report returns at offset 57.
            byte[] d = Bytes(id, welds, alarm, arcLow, clampHigh, 0f, Text(name, 20), Text("BC" + id, 20), 0);
            // The access level is appended as a two-byte field only when it is not negative, so
            // the default -1 gives the shorter frame.
            return Frame.New(16, access < 0 ? d : Bytes(d, (ushort)access));
        }

        /// <summary>42: file number, part ID, weld ID, options, class, weld number, name, enable, durations, depositions.</summary>
        static byte[] Weld(ushort part, ushort id, ushort number, byte file = 0)
        {
            // The weld name is "W" plus its number. When this weld is selected, file becomes the
            // power source's weld file setting, e.g. file 7 for weld 1 of part 5.
            return Frame.New(42, Bytes(file, part, id, 0, 0, number, Text("W" + number, 20), 0, (ushort)0, (ushort)0, 0f, 0f));
        }

        /// <summary>0: node name, mode (20), advance settings (38), part/weld fault torch control (66, 67) [, advance settings 2].</summary>
        static byte[] General(byte mode = 4, byte advance = 0, int advance2 = -1, byte partFaultTorch = 0)
        {
            // 68 bytes without advance settings 2 and 69 with it. The client-version test shows
            // the extra byte is only kept for the newer client.
            byte[] d = new byte[advance2 < 0 ? 68 : 69];
            d[20] = mode;
            d[38] = advance;
            // Byte 66 is part fault torch control; byte 67, the weld fault one, stays zero.
            d[66] = partFaultTorch;
            if (advance2 >= 0) d[68] = (byte)advance2;
            return Frame.New(0, d);
        }

        /// <summary>130: part flag and ID, weld flag and ID, name flag and name.</summary>
        static byte[] Select(ushort part, ushort weld = 0, string name = null)
        {
            // A flag byte precedes each value. The part flag is always 1, the weld flag is 1 only
            // for a nonzero weld ID, and the name flag is 1 only when a name is given. A null name
            // still sends 20 zero bytes, so the length is fixed.
            return Frame.New(130, Bytes(1, part, weld == 0 ? 0 : 1, weld, name == null ? 0 : 1, Text(name ?? "", 20)));
        }

        static byte[] Login(string name, ushort level)
        {
            // Marker byte 1, a two-byte level, a 20-byte badge ("B-" plus name), the 40-byte name
            // and a persona byte.
            return Frame.New(43, Bytes(1, level, Text("B-" + name, 20), Text(name, 40), (byte)GlobalVariables.CP_PERSONA.OperatorLevel1));
        }

        static byte[] Logout(string name)
        {
            // Marker byte 0 with the same badge and name that Login sent for this user, and no
            // persona byte.
            return Frame.New(43, Bytes(0, 0, 0, Text("B-" + name, 20), Text(name, 40)));
        }

        static byte[] Button(byte code, ushort a = 0, ushort b = 0)
        {
            // A code byte and two ushort arguments. The button report (frame 9) puts code and
            // arguments in the same places, which is why the tests read b[0], U16(b, 1) and bytes
            // 3 to 4.
            return Frame.New(9, Bytes(code, a, b));
        }

        // ---- reading ----
        /// <summary>The next frame with this ID (new style), answering alive requests meanwhile.</summary>
        static Frame Expect(Peer pc, byte id, int ms = 3000)
        {
            // The deadline is absolute, so answering alive requests or skipping other frames does
            // not extend the total wait.
            DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
            while (true)
            {
                // The remaining time is clamped to at least 1 ms, so a passed deadline still makes
                // one short read rather than a zero or negative timeout. A null read fails the
                // assert.
                Frame f = pc.ReadFrame((int)Math.Max(1, (end - DateTime.UtcNow).TotalMilliseconds));
                Assert.True(f != null, "no frame " + id);
                // Old-style frames and new-style frames with other IDs are dropped here, so frames
                // before the wanted one are lost to later Expect calls.
                if (f.NewStyle && f.Id == AliveRequestId) pc.Send(Frame.New(AliveAnswerId));
                else if (f.NewStyle && f.Id == id) return f;
            }
        }

        /// <summary>The IDs of the frames that come until the link is quiet (alive requests answered).</summary>
        static List<byte> Drain(Peer pc, int quietMs = 400)
        {
            List<byte> ids = new List<byte>();
            // Stops at the first read that stays empty for quietMs. Unlike Expect, it also
            // collects old-style IDs, so DoesNotContain checks see every frame.
            for (Frame f; (f = pc.ReadFrame(quietMs)) != null; )
            {
                if (f.NewStyle && f.Id == AliveRequestId) pc.Send(Frame.New(AliveAnswerId));
                else ids.Add(f.Id);
            }
            return ids;
        }

        /// <summary>
        /// Two-byte field at offset i in BitConverter order, e.g. the part ID at offset 7 of the
        /// part report.
        /// </summary>
        static ushort U16(byte[] d, int i) { return BitConverter.ToUInt16(d, i); }

        /// <summary>0xAA, the CSV fields, CR LF.</summary>
        static void SendCsv(Peer plc, params object[] fields)
        {
            // A single 0xAA byte, the comma-joined fields, then CR LF. The parser test shows a
            // line is acted on only once CR LF has arrived.
            plc.Send(Bytes((byte)0xAA, Encoding.ASCII.GetBytes(string.Join(",", fields) + "\r\n")));
        }

        /// <summary>An inbound PLC frame: controls, job, part, sub, style, weld ID (2), resets, downtime, cells (5), health, string.</summary>
        static object[] Plc(int c0, int c1, int job = 0, int part = 0, int weld = 0, string text = "")
        {
            // The weld ID is split into a low byte field and a high byte field: 300 (0x012C) gives
            // 44 and then 1. The cells and health are fixed, so every line built here has the 17
            // fields the parser needs.
            return new object[] { c0, c1, job, part, 0, 0, weld & 255, weld >> 8, 0, 0, 1, 2, 3, 4, 5, 0, text };
        }

        /// <summary>The next outbound PLC frame's fields (the last is the 32-byte part string).</summary>
        static string[] Csv(Peer plc)
        {
            StringBuilder s = new StringBuilder();
            // Reads one byte at a time so no byte of the next line is consumed. Each byte becomes
            // one char, and a null read fails the assert.
            while (!s.ToString().EndsWith("\r\n"))
            {
                byte[] b = plc.Read(1);
                Assert.True(b != null, "no PLC frame");
                s.Append((char)b[0]);
            }
            // Drops CR LF before splitting. o[1] is control byte 1, and the part string field
            // (index 28 in the W11 test) keeps its space padding.
            return s.ToString(0, s.Length - 2).Split(',');
        }

        /// <summary>Module, PLC gateway and PC client connected; the PLC hears that the PC client is (control byte 1 = 2).</summary>
        void Open(out Peer pc, out Peer plc)
        {
            StartModule();
            // The PLC gateway connects before the PC client, and the pause lets the module accept
            // it. The first PLC line then already shows the PC client as connected.
            plc = new Peer(PlcPort);
            Thread.Sleep(500);
            pc = ConnectPc();
            Assert.Equal("2", Csv(plc)[1]);
            // Discards power source messages queued by start-up, so later WaitForPowerSource calls
            // see only what the test provokes.
            while (NextPowerSourceMessage(300) != null) { }
        }

        /// <summary>Part 5 with welds 1 (number 1, file 7) and 2 (number 2, file 8), selected by the weld event.</summary>
        static void Part5(Peer pc, byte startSelect, byte alarm = 0, float arcLow = 0, float clampHigh = 1000f)
        {
            // Advanced setting 1. startSelect chooses whether an ARClient message or the DIO/PLC
            // cycle bit starts parts, as the second W07 test shows.
            pc.Send(PartTrackingGeneral(startSelect, 1));
            pc.Send(Part(5, 2, alarm, arcLow, "Bracket", clampHigh: clampHigh));
            pc.Send(Weld(5, 1, 1, 7));
            pc.Send(Weld(5, 2, 2, 8));
            // Selects part 5 under a name other than its own "Bracket"; the part report then
            // carries "Bracket-A".
            pc.Send(Select(5, 0, "Bracket-A"));
            // Discards the replies so the test's first Expect starts clean.
            Drain(pc);
        }

        [Fact]
        public void W07_the_pc_starts_and_ends_the_selected_part_with_its_report_plc_outputs_and_power_source_result()
        {
            Open(out Peer pc, out Peer plc);
            // Alarm bit 2 with arc time low limit 10: a part without welds fails (PT 0x40); alarm
            // bit 1 with a clamp time high limit of 0.01 s: clamped longer, it fails (PT 0x20).
            Part5(pc, GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE, 3, 10f, 0.01f);

            // Frame 162 with 1 starts the selected part and with 0 ends it. Byte 6 of part report
            // 17 is 0 at the start and 1 at the end.
            pc.Send(Frame.New(162, 1));
            byte[] r = Expect(pc, 17).Data;
            Assert.Equal(0, r[6]);
            Assert.Equal(5, U16(r, 7));
            Assert.Equal("Bracket-A", Encoding.ASCII.GetString(r, 37, 20).TrimEnd('\0'));
            Assert.Equal("BC5", Encoding.ASCII.GetString(r, 57, 20).TrimEnd('\0'));
            string[] o = Csv(plc);
            // On the start, PLC field 0 becomes 8, field 5 carries part ID 5 and field 8 is 1.
            Assert.Equal(new[] { "8", "5", "1" }, new[] { o[0], o[5], o[8] });
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));
            // Part ID 5 in the first two bytes and result 0 in the next two.
            Assert.Equal(new byte[] { 5, 0, 0, 0 }, WaitForPowerSource(PartResult));
            // Weld 1 of part 5 carries file 7, so the power source gets that file.
            Assert.Equal(new byte[] { 7 }, WaitForPowerSource(GlobalVariables.ItAxE_WeldFileSetting));

            // The pause pushes the clamp time far past the 0.01 s limit while no weld runs, so
            // both alarms fire.
            Thread.Sleep(500);
            pc.Send(Frame.New(162, 0));
            r = Expect(pc, 17).Data;
            Assert.Equal(1, r[6]);
            Assert.InRange(BitConverter.ToSingle(r, 21), 0.4f, 30f);           // elapsed clamp time, s
            // 0x60 is 0x40 (arc time low, no welds) combined with 0x20 (clamp time high).
            Assert.Equal(0x60, U16(r, 77));
            Assert.Equal(new byte[] { 2, 2 }, Expect(pc, 45).Data[6..]);
            o = Csv(plc);
            // At the part end, PLC field 0 becomes 48 and field 14 carries the result 96, i.e.
            // 0x60.
            Assert.Equal(new[] { "48", "96" }, new[] { o[0], o[14] });
            // The same part ID, with 0x60 as the low byte of the two-byte result.
            Assert.Equal(new byte[] { 5, 0, 0x60, 0 }, WaitForPowerSource(PartResult));
        }

        [Fact]
        public void W07_the_plc_part_cycle_bit_starts_and_ends_a_part_only_when_the_plc_is_the_start_source()
        {
            Open(out Peer pc, out Peer plc);
            pc.Send(PartTrackingGeneral(GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE, 2));
            pc.Send(Part(7, 1));
            Drain(pc);
            // Control byte 0 = 1 is the part cycle bit and field 3 is part ID 7. In
            // ARClient-message mode neither the set nor the clear produces a part report.
            SendCsv(plc, Plc(1, 0, 0, 7));
            SendCsv(plc, Plc(0, 0, 0, 7));
            Assert.DoesNotContain((byte)17, Drain(pc));

            pc.Send(PartTrackingGeneral(GlobalVariables.NEW_PART_MODE_DIO, 2));
            // The test waits for the 0x12 answer to frame 166 before sending the PLC line, so the
            // DIO mode is already in place.
            pc.Send(Frame.New(166));
            Expect(pc, 0x12);
            SendCsv(plc, Plc(1, 0, 0, 7));
            byte[] r = Expect(pc, 17).Data;
            // Start report: byte 6 is 0 and the part ID's low byte is 7.
            Assert.Equal(new byte[] { 0, 7 }, new[] { r[6], r[7] });
            Assert.Equal(new byte[] { 7, 0, 0, 0 }, WaitForPowerSource(PartResult));
            // Clearing the cycle bit ends the part.
            SendCsv(plc, Plc(0, 0, 0, 7));
            Assert.Equal(1, Expect(pc, 17).Data[6]);
        }

        [Fact]
        public void W07_the_weld_event_selects_the_weld_of_the_part_it_names_not_of_the_first_part()
        {
            Open(out Peer pc, out Peer plc);
            Part5(pc, GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE);
            // Part 7, with welds 3 (number 30) and 4 (number 40), is downloaded after part 5, so
            // part 5 stays first.
            pc.Send(Part(7, 2));
            pc.Send(Weld(7, 3, 30));
            pc.Send(Weld(7, 4, 40));
            pc.Send(Frame.New(163, 7, 0));
            pc.Send(Select(7, 4));
            // With weld 4 of part 7 selected, turning ignore on reports weld number 40 rather than
            // a weld number of part 5.
            pc.Send(Frame.New(149, 1));
            byte[] b = Expect(pc, 9).Data;
            Assert.Equal(GlobalVariables.BUTTON_REPORT_IGNORE_ON, b[0]);
            Assert.Equal(40, U16(b, 1));
        }

        [Fact]
        public void W07_a_failed_part_holds_off_the_next_start_until_the_alarm_is_cleared_when_so_configured()
        {
            Open(out Peer pc, out Peer plc);
            // Byte 66 = 1, so a failed part disables the torch.
            pc.Send(General(4, partFaultTorch: 1));
            // Alarm bit 2 only, with arc time low limit 10, so the weldless part fails with 0x40.
            Part5(pc, GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE, 2, 10f);
            // Resent after Part5's own tracking frame, so fault required is on.
            pc.Send(PartTrackingGeneral(GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE, 1, 1));
            pc.Send(Frame.New(162, 1));
            Assert.Equal(0, Expect(pc, 17).Data[6]);
            // Clears the power source messages from the start, so the torch assertion below sees
            // the one the fault causes.
            while (NextPowerSourceMessage(300) != null) { }
            pc.Send(Frame.New(162, 0));
            Assert.Equal(new byte[] { 1, GlobalVariables.PART_FAULT }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(Torch));
            Assert.Equal(0x40, U16(Expect(pc, 17).Data, 77));
            pc.Send(Frame.New(162, 1));
            // While the fault is held, a start request produces no part report.
            Assert.DoesNotContain((byte)17, Drain(pc));

            // The reset clears the fault state, the PLC's part result (control 0 keeps PartEndHS)
            // and enables the torch.
            pc.Send(Frame.New(147));
            Assert.Equal(new byte[] { 2, 0 }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));
            // Several PLC lines can arrive first, so the test searches for the one with field 0 =
            // 16; its result field 14 is cleared.
            Assert.Equal("0", CsvUntil(plc, f => f[0] == "16")[14]);
            pc.Send(Frame.New(162, 1));
            Assert.Equal(0, Expect(pc, 17).Data[6]);
        }

        /// <summary>Reads outbound PLC frames until one matches.</summary>
        static string[] CsvUntil(Peer plc, Func<string[], bool> match)
        {
            string[] o;
            // Skips lines until one matches. If lines stop coming, Csv's assert ends the search.
            while (!match(o = Csv(plc))) { }
            return o;
        }

        [Fact]
        public void W08_the_weld_sequence_buttons_finalise_joints_select_welds_and_echo_the_outputs()
        {
            Open(out Peer pc, out Peer plc);
            // Operational mode 3 here, where the other PC-link tests use 4.
            pc.Send(General(3));
            Part5(pc, GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE);
            pc.Send(Frame.New(162, 1));
            Expect(pc, 17);
            while (NextPowerSourceMessage(300) != null) { }

            // Resynch to weld 2: its file number, the torch enabled, a cleared weld result.
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_RESYNCH, 2));
            // The button report returns code 25 and weld argument 2 as a little-endian pair.
            Assert.Equal(new byte[] { 25, 2, 0 }, Expect(pc, 9).Data[0..3]);
            // Weld 2 carries file 8.
            Assert.Equal(new byte[] { 8 }, WaitForPowerSource(GlobalVariables.ItAxE_WeldFileSetting));
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));
            // The weld result is cleared except for weld ID 2 in its first byte.
            Assert.Equal(new byte[] { 2, 0, 0, 0, 0, 0, 0, 0 }, WaitForPowerSource(GlobalVariables.ItAxE_WeldResult));

            // 0xFFFE finalises the last joint: the joint report, then the button report.
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_RESYNCH, 0xFFFE));
            // Joint report 57 carries part ID 5 at offset 6 and arrives before the button report.
            Assert.Equal(5, U16(Expect(pc, 57).Data, 6));
            Assert.Equal(new byte[] { 25, 0xFE, 0xFF }, Expect(pc, 9).Data[0..3]);
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_NEXT, 0xFFFE));
            Expect(pc, 57);
            Assert.Equal(27, Expect(pc, 9).Data[0]);
            // NEXT sets the bit of value 2 in PLC field 0.
            Assert.Equal(2, int.Parse(CsvUntil(plc, o => (int.Parse(o[0]) & 2) != 0)[0]) & 2);
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_JOIN, 1));
            Assert.Equal(new byte[] { 26, 1, 0 }, Expect(pc, 9).Data[0..3]);

            // Job ID: stored, to the power source and the PLC (as a number, not one character).
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_JOB_ID, 12));
            // The job ID goes out as two bytes, 12 and 0, and to the PLC as the decimal text "12"
            // in field 4.
            Assert.Equal(new byte[] { 12, 0 }, WaitForPowerSource(GlobalVariables.ItAxE_AckJobID));
            CsvUntil(plc, o => o[4] == "12");
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_RTA_OUTPUT, 1, 1));
            Assert.Equal(new byte[] { 37, 1, 0, 1, 0 }, Expect(pc, 9).Data[0..5]);
            // Control byte 1 goes from 2 to 10: RTA output 1 adds 8.
            Assert.Equal("10", Csv(plc)[1]);
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_PCODE_OUTPUT, 3, 9));
            Assert.Equal(new byte[] { 38, 3, 0, 9, 0 }, Expect(pc, 9).Data[0..5]);

            // Torch disable and enable need capability level 1; the module starts at 0.
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_TORCH_DISABLE_ID));
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_TORCH_ENABLE_ID));
            // No torch message within 700 ms and no button report, since the module's capability
            // level is 0.
            Assert.Null(WaitForPowerSource(Torch, 700));
            Assert.DoesNotContain((byte)9, Drain(pc));
        }

        [Fact]
        public void W09_login_and_logout_drive_the_torch_the_wmm_state_and_the_plc_login_bit()
        {
            Open(out Peer pc, out Peer plc);
            pc.Send(General(4, GlobalVariables.AS_DISABLE_TORCH_ON_NO_USER));
            pc.Send(Login("anna", 1));
            // State frame 45 reports 1 and 0 after the login, i.e. no fault.
            Assert.Equal(new byte[] { 1, 0 }, Expect(pc, 45).Data[6..]);
            // 18 is the PC client's 2 plus 16 for the login bit, which falls back to 2 on the last
            // logout.
            Assert.Equal("18", Csv(plc)[1]);
            Drain(pc);

            // The last logout holds the torch off for want of a user; the next login enables it.
            pc.Send(Logout("anna"));
            Assert.Equal(new byte[] { 1, GlobalVariables.NO_USER_LOGGED_IN }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(Torch));
            Assert.Equal("2", Csv(plc)[1]);
            pc.Send(Login("bob", 1));
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));
            Assert.Equal("18", Csv(plc)[1]);
        }

        [Fact]
        public void W09_the_capability_key_is_refused_and_the_refused_level_stops_part_tracking_and_torch_buttons()
        {
            Open(out Peer pc, out Peer plc);
            Part5(pc, GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE);
            pc.Send(Frame.New(133, Encoding.ASCII.GetBytes("KEY123456")));
            // The key bytes reach the power source unchanged.
            Assert.Equal(Encoding.ASCII.GetBytes("KEY123456"), WaitForPowerSource(GlobalVariables.ItAxE_SetCapabilityKey));
            pc.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
            // Old-style status request; byte 60 of status frame 2 is 0xFF after the refused key.
            Assert.Equal(0xFF, Expect(pc, 2).Data[60]);

            pc.Send(Frame.New(162, 1));
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_TORCH_DISABLE_ID));
            // At that level, neither the part start nor the torch disable produces a report or a
            // torch message.
            Assert.DoesNotContain((byte)17, Drain(pc));
            Assert.Null(WaitForPowerSource(Torch, 500));
        }

        [Fact]
        public void W09_set_time_simulator_confidence_ignore_weld_and_clear_alarm()
        {
            Open(out Peer pc, out Peer plc);
            // Report rate 3 sets a 3000 ms simulated weld; set time adds 500 and reports it (debug type 4).
            pc.Send(Frame.New(148, 3, 1));
            pc.Send(Frame.New(131, 25, 12, 30, 5, 4, 3, 1));
            byte[] d = Expect(pc, 6).Data;
            // Debug frame 6 has type 4 in byte 7 and a uint at byte 8 equal to 3000 + 500 = 3500.
            Assert.Equal(new object[] { 4, 3500u }, new object[] { (int)d[7], BitConverter.ToUInt32(d, 8) });
            pc.Send(Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
            d = Expect(pc, 1).Data;
            // Status frame 1 holds the second, first and third set-time values in bytes 0 to 2.
            Assert.Equal(new byte[] { 12, 25, 30, 4, 15 }, new[] { d[0], d[1], d[2], d[4], d[5] });

            // Frame 150 stores 77, which the PLC line carries in field 3.
            pc.Send(Frame.New(150, 1, 77));
            pc.Send(Frame.New(149, 1));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_IGNORE_ON, Expect(pc, 9).Data[0]);
            // Ignore on sets 0x20 in PLC control byte 1, and that line carries 77 in field 3.
            // Ignore off clears the bit again.
            string[] o = CsvUntil(plc, f => (int.Parse(f[1]) & 0x20) != 0);
            Assert.Equal("77", o[3]);
            pc.Send(Frame.New(149, 0));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_IGNORE_OFF, Expect(pc, 9).Data[0]);
            CsvUntil(plc, f => (int.Parse(f[1]) & 0x20) == 0);

            // Frame 147 clears the alarm, and state frame 45 reports 2 and 0.
            pc.Send(Frame.New(147));
            Assert.Equal(new byte[] { 2, 0 }, Expect(pc, 45).Data[6..]);
        }

        [Fact]
        public void W09_the_client_version_gates_advance_settings_2_and_with_it_part_start_access()
        {
            Open(out Peer pc, out Peer plc);
            // Frame 44 ending in 100: advance settings 2 is dropped, so the general table read
            // back through frame 129 ends in 0. With 101 below, it is kept as 1.
            pc.Send(Frame.New(44, 10, 3, 3, 100, 0));
            pc.Send(General(4, 0, GlobalVariables.AS2_ENABLE_PART_START_ACCESS));
            pc.Send(Frame.New(129));
            byte[] g = Expect(pc, 0).Data;
            Assert.Equal(0, g[g.Length - 1]);

            pc.Send(Frame.New(44, 10, 3, 3, 101, 0));
            pc.Send(General(4, 0, GlobalVariables.AS2_ENABLE_PART_START_ACCESS));
            pc.Send(Frame.New(129));
            g = Expect(pc, 0).Data;
            Assert.Equal(1, g[g.Length - 1]);

            // Part access level 3: a level 1 operator may not start it (torch off, invalid
            // operator); a level 3 login enables the torch and the start.
            pc.Send(PartTrackingGeneral(GlobalVariables.NEW_PART_MODE_ARCLIENT_MESSAGE, 1));
            pc.Send(Part(5, 1, access: 3));
            pc.Send(Select(5));
            // A level 1 login, below the part's access level 3.
            pc.Send(Login("op", 1));
            Drain(pc);
            while (NextPowerSourceMessage(300) != null) { }
            pc.Send(Frame.New(162, 1));
            Assert.Equal(new byte[] { 1, GlobalVariables.INVALID_OPERATOR }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(Torch));
            // The refused start sends no part report.
            Assert.DoesNotContain((byte)17, Drain(pc));
            pc.Send(Login("lead", 3));
            // A level 3 login enables the torch again, and the next start reports part 5.
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));
            pc.Send(Frame.New(162, 1));
            Assert.Equal(5, U16(Expect(pc, 17).Data, 7));
        }

        [Fact]
        public void W11_the_plc_frame_fields_act_and_the_status_frame_answers()
        {
            Open(out Peer pc, out Peer plc);
            // Control byte 1 = 1 turns ignore on, and the PLC sees 34, i.e. 2 + 0x20.
            SendCsv(plc, Plc(0, 1));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_IGNORE_ON, Expect(pc, 9).Data[0]);
            Assert.Equal("34", Csv(plc)[1]);

            // Ignore off and trigger disable: the torch off, the PLC reason in the trigger state.
            SendCsv(plc, Plc(0, 2));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_IGNORE_OFF, Expect(pc, 9).Data[0]);
            Assert.Equal(GlobalVariables.BUTTON_REPORT_TORCH_DISABLE_ID, Expect(pc, 9).Data[0]);
            Assert.Equal(new byte[] { 1, GlobalVariables.RTA_SOURCED }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 1 }, WaitForPowerSource(Torch));
            // Clearing the PLC bits enables the torch again.
            SendCsv(plc, Plc(0, 0));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_TORCH_ENABLE_ID, Expect(pc, 9).Data[0]);
            Assert.Equal(new byte[] { 0 }, WaitForPowerSource(Torch));

            // Advance slide, with a part string that the next status frame carries.
            SendCsv(plc, Plc(0, 4, 0, 0, 0, "SN-0042"));
            Assert.Equal(GlobalVariables.BUTTON_REPORT_SLIDE_ADVANCE_ID, Expect(pc, 9).Data[0]);
            pc.Send(Button(GlobalVariables.BUTTON_REPORT_RTA_OUTPUT, 0, 1));
            Expect(pc, 9);
            // RTA output 0 shows as 4, so control byte 1 becomes 6.
            CsvUntil(plc, o => o[1] == "6");
            // Position moved clears the group outputs; a new job ID is reported and resets the job.
            SendCsv(plc, Plc(0, 8, 0, 0, 0, "SN-0042"));
            // Once control byte 1 is back to 2, field 28 carries the part string space-padded to
            // 32.
            Assert.Equal("SN-0042".PadRight(32), CsvUntil(plc, o => o[1] == "2")[28]);
            SendCsv(plc, Plc(0, 8, 3, 0, 0, "SN-0042"));
            Assert.Equal(new byte[] { GlobalVariables.BUTTON_REPORT_JOB_ID, 3 }, Expect(pc, 9).Data[0..2]);
            // After the new job ID is reported, field 4 is reset to 0.
            Assert.Equal("0", Csv(plc)[4]);
            // Fault resets: weld (2) and part (4) report the cleared fault state.
            SendCsv(plc, Plc(6, 8, 3, 0, 0, "SN-0042"));
            Assert.Equal(new byte[] { 2, 0 }, Expect(pc, 45).Data[6..]);
            Assert.Equal(new byte[] { 2, 0 }, Expect(pc, 45).Data[6..]);
        }

        [Fact]
        public void W11_the_parser_waits_for_cr_lf_drops_short_frames_and_keeps_weld_id_cells_string_and_simulator()
        {
            RTA460MessageHandler handler = new RTA460MessageHandler();
            // The handler works on static globals, so the test first puts them in a known state.
            GlobalVariables.sEIPtRTAStruct = new GlobalVariables.RTA_EIP_INPUT_STRUCT();
            GlobalVariables.objActiveGeneralTable.bOperationalMode = 4;
            GlobalVariables.objWeldProcess.bWeldState = false;
            GlobalVariables.bGlobalENABLE_SIMULATOR = false;
            GlobalVariables.bRTA460EthernetReceiveBuffer.Clear();
            Action<string> feed = text =>
            {
                foreach (byte b in Encoding.Latin1.GetBytes(text))
                {
                    GlobalVariables.bRTA460EthernetReceiveBuffer.Value = b;
                    GlobalVariables.bRTA460EthernetReceiveBuffer.NextWrite();
                }
                handler.ProcessRTA460Message();
            };

            // No CR LF yet, so nothing is taken and the simulator stays off.
            feed("\u00AA128,0,0,0,0,0,44,1,0,0,7,8,9");
            Assert.False(GlobalVariables.bGlobalENABLE_SIMULATOR);
            // This completes the 17-field line. 128 in control byte 0 enables the simulator, 44
            // and 1 form weld ID 0x012C, cells start 7, 8, 9, and "AB" is space-padded to 32.
            feed(",1,2,99,AB\r\n");
            Assert.True(GlobalVariables.bGlobalENABLE_SIMULATOR);
            Assert.Equal(0x012C, GlobalVariables.iAxcessESourcedWeldID);
            Assert.Equal(new byte[] { 7, 8, 9 }, GlobalVariables.bEIPtRTA_CellStates[0..3]);
            Assert.Equal("AB".PadRight(32), Encoding.ASCII.GetString(GlobalVariables.bEIPtRTA_ASCIIString));

            // Fewer than 17 fields: nothing is taken; the next frame is read as usual.
            feed("\u00AA0,0,0,0,0,0,1,0\r\n");
            Assert.False(GlobalVariables.bGlobalSimulatedForceWeldEnd);
            // Seventeen fields, the last one empty, so the line is taken: weld ID 1 and force weld
            // end set.
            feed("\u00AA0,0,0,0,0,0,1,0,0,0,0,0,0,0,0,0,\r\n");
            Assert.True(GlobalVariables.bGlobalSimulatedForceWeldEnd);
            Assert.Equal(1, GlobalVariables.iAxcessESourcedWeldID);
            // Restores the static flags so other tests are unaffected.
            GlobalVariables.bGlobalENABLE_SIMULATOR = false;
            GlobalVariables.bGlobalSimulatedForceWeldEnd = false;
        }

        [Fact]
        public void W09_the_clock_ignores_a_date_that_does_not_exist_and_keeps_the_last_valid_time()
        {
            TimeClass clock = new TimeClass();
            // A time this early is not taken, and the last correct values stay at their initial
            // ones.
            clock.CheckSystemTime(new DateTime(2001, 5, 5));
            Assert.Equal(new[] { 2010, 1, 1 }, new[] { clock.LastCorrectValueOfYear, clock.LastCorrectValueOfMonth, clock.LastCorrectValueOfDay });

            clock.SetTimeFromARClient(12, 25, 2030, 15, 4, 5);
            // The arguments are month, day, year, hour, minute, second. Month 13 and day 40 do not
            // exist, so only the first call is kept.
            clock.SetTimeFromARClient(13, 40, 2030, 15, 4, 5);
            Assert.Equal(new[] { 2030, 12, 25, 15, 4 }, new[] { clock.LastCorrectValueOfYear, clock.LastCorrectValueOfMonth,
                clock.LastCorrectValueOfDay, clock.LastCorrectValueOfHour, clock.LastCorrectValueOfMinute });
            clock.SetTimeFromARClient(1, 1, 2005, 0, 0, 0);
            // After an earlier-year set and a check against the current time, the last valid year
            // is still the one from the first call.
            clock.CheckSystemTime(DateTime.Now);
            Assert.Equal(2030, clock.LastCorrectValueOfYear);
        }
    }
}
