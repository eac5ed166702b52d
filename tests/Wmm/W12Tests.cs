using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using WeldMonitoringModule;
using Xunit;
using S = WeldMonitoringModule.GlobalVariables.SCREEN_DEFINITIONS;

namespace Tests.Wmm
{
    /// <summary>
    /// The operator panel's end of a socat pseudo-terminal pair; the module opens the other end
    /// (ModuleEnd) as its serial port.
    /// </summary>
    public sealed class PanelPeer : IDisposable
    {
        public readonly string ModuleEnd;
        readonly Process socat;
        readonly FileStream stream;
        readonly List<byte> received = new List<byte>();

        public PanelPeer(string folder)
        {
            string panel = Path.Combine(folder, "panel");
            ModuleEnd = Path.Combine(folder, "wmm");
            // Both ends are raw with echo off, so the terminal line discipline neither alters
            // bytes nor echoes frames back to their sender.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + panel + " pty,raw,echo=0,link=" + ModuleEnd);
            // socat makes the links on its own time, so the loop waits up to 100 × 50 ms = 5 s for
            // both.
            for (int i = 0; !File.Exists(panel) || !File.Exists(ModuleEnd); i++)
            {
                Assert.True(i < 100, "socat made no pseudo-terminal pair");
                Thread.Sleep(50);
            }
            // A one-byte buffer keeps bytes from sitting in the FileStream. Each Flush then
            // reaches the module, and Pump sees bytes as they come.
            stream = new FileStream(panel, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            // The thread is background, so a Read left blocked cannot keep the test process alive.
            new Thread(Pump) { IsBackground = true }.Start();
        }

        /// <summary>0xAA id node(0) len(2) body checksum 0x55; the checksum sums id to the body.</summary>
        public static byte[] Frame(byte id, params byte[] body)
        {
            byte[] f = new byte[body.Length + 7];
            f[0] = 0xAA;
            f[1] = id;
            // The length goes low byte first. A body over 65535 bytes would not fit these two
            // bytes.
            f[3] = (byte)body.Length;
            f[4] = (byte)(body.Length >> 8);
            body.CopyTo(f, 5);
            int sum = 0;
            // The sum runs from the ID through the last body byte and keeps only its low byte. For
            // example, Frame(0x10, 2) is AA 10 00 01 00 02 13 55, since 0x10 + 0 + 1 + 0 + 2 =
            // 0x13.
            for (int i = 1; i < f.Length - 2; i++)
                sum += f[i];
            f[f.Length - 2] = (byte)sum;
            f[f.Length - 1] = 0x55;
            return f;
        }

        public void Send(byte id, params byte[] body)
        {
            byte[] f = Frame(id, body);
            stream.Write(f, 0, f.Length);
            stream.Flush();
        }

        public void Event(byte ev, byte state = 1)
        {
            Send(GlobalVariables.MWCItNode_EventOccurredID, ev, state);
        }

        void Pump()
        {
            byte[] b = new byte[512];
            while (true)
            {
                int n;
                try { n = stream.Read(b, 0, b.Length); }
                catch (Exception) { return; }
                // Once socat is killed, the read returns zero or throws, and either way the pump
                // ends.
                if (n <= 0)
                    return;
                lock (received)
                {
                    for (int i = 0; i < n; i++)
                        received.Add(b[i]);
                    // This wakes any Next waiting for more bytes.
                    Monitor.PulseAll(received);
                }
            }
        }

        /// <summary>The next frame the module sent (its checksum checked): ID and body; null on timeout.</summary>
        public Tuple<byte, byte[]> Next(int timeoutMs = 5000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (received)
            {
                // The count check comes first so received[3] and [4] are read only once a minimal
                // seven-byte frame is in. A frame is ready when its body plus seven framing bytes
                // have arrived, so a three-byte body needs ten. The first byte held must start a
                // frame, because no byte is ever skipped to find one.
                while (received.Count < 7 || received.Count < (received[3] | received[4] << 8) + 7)
                {
                    // The deadline is fixed before any wait, so partial arrivals that wake the
                    // wait do not stretch the total timeout.
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return null;
                    Monitor.Wait(received, left);
                }
                byte[] f = received.GetRange(0, (received[3] | received[4] << 8) + 7).ToArray();
                received.RemoveRange(0, f.Length);
                byte[] body = new byte[f.Length - 7];
                Array.Copy(f, 5, body, 0, body.Length);
                // Rebuilding the frame from its ID and body checks the start byte, a zero node
                // byte, the checksum and the footer in one comparison. The frame is already taken
                // off the list, so a failed check does not leave it for the next call.
                Assert.Equal(Frame(f[1], body), f);
                return Tuple.Create(f[1], body);
            }
        }

        /// <summary>Skips frames up to the first with this ID; its body.</summary>
        public byte[] WaitFor(byte id)
        {
            // Each Next has its own 5 s limit, so this gives up only after 5 s with no frame at
            // all. A steady run of other frames keeps it waiting.
            for (Tuple<byte, byte[]> f = Next(); f != null; f = Next())
                if (f.Item1 == id)
                    return f.Item2;
            throw new TimeoutException("no frame " + id);
        }

        /// <summary>Skips frames up to the first display write that shows text.</summary>
        public void Shows(string text)
        {
            for (Tuple<byte, byte[]> f = Next(); f != null; f = Next())
                if (f.Item1 == GlobalVariables.NodetMWCI_WriteDisplayID && Encoding.ASCII.GetString(f.Item2).Contains(text))
                    return;
            throw new TimeoutException("the panel never showed " + text);
        }

        public void Dispose()
        {
            // socat is stopped before the stream is closed, which ends Pump's read.
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit();
            stream.Dispose();
        }
    }

    /// <summary>W12: the MWCI operator panel over a pseudo-terminal, and the handler's rules.</summary>
    public class W12Tests : WmmTest
    {
        /// <summary>Mode 3, part tracking on, start select 2; parts 1 "Frame" (2 welds) and 5 "Bracket" (1 weld).</summary>
        void Seed()
        {
            using (SqliteConnection db = new SqliteConnection("Data Source=" + DatabaseFile))
            {
                db.Open();
                string[] sql =
                {
                    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")),
                    "INSERT INTO tblGeneral (bOperationalMode, bSensorEnable, bGasType) VALUES (3, 15, 0)",
                    "INSERT INTO tblPartGeneral (bARCAgentPartTrackingEnable, bPartStartSelect) VALUES (1, 2)",
                    "INSERT INTO tblPart (usPartID, sPartName, sPartBarCode, usNumberOfWelds) VALUES (1, $frame, $code, 2), (5, $bracket, $code, 1)",
                    "INSERT INTO tblWeld (usPartID, usWeldID, usWeldNumber) VALUES (1, 1, 1), (1, 2, 2), (5, 1, 1)",
                    "INSERT INTO tblWeldSchedule (usPartID, usWeldID) VALUES (1, 1), (1, 2), (5, 1)",
                };
                foreach (string s in sql)
                {
                    using (SqliteCommand cmd = new SqliteCommand(s, db))
                    {
                        if (s.Contains("$frame"))
                        {
                            cmd.Parameters.AddWithValue("$frame", "Frame".PadRight(20));
                            cmd.Parameters.AddWithValue("$bracket", "Bracket".PadRight(20));
                            cmd.Parameters.AddWithValue("$code", new string(' ', 20));
                        }
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            // This closes pooled connections so the database file is not held open while the
            // module uses it.
            SqliteConnection.ClearAllPools();
        }

        /// <summary>A part's stored welds as "weld ID/weld number/schedule rows of the part's weld count".</summary>
        string Welds(int part)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection db = new SqliteConnection("Data Source=" + DatabaseFile))
            {
                db.Open();
                // Each row reads like "1/1/1 of 3": weld ID 1, weld number 1, one schedule row,
                // and a part weld count of 3.
                using (SqliteCommand cmd = new SqliteCommand("SELECT w.usWeldID, w.usWeldNumber, (SELECT COUNT(*) FROM tblWeldSchedule s WHERE s.usPartID = w.usPartID AND s.usWeldID = w.usWeldID), (SELECT usNumberOfWelds FROM tblPart p WHERE p.usPartID = w.usPartID) FROM tblWeld w WHERE w.usPartID = $p ORDER BY w.usWeldID", db))
                {
                    cmd.Parameters.AddWithValue("$p", part);
                    using (SqliteDataReader r = cmd.ExecuteReader())
                        while (r.Read())
                            rows.Add(r.GetInt32(0) + "/" + r.GetInt32(1) + "/" + r.GetInt32(2) + " of " + r.GetInt32(3));
                }
            }
            SqliteConnection.ClearAllPools();
            return string.Join(", ", rows);
        }

        /// <summary>Starts the module on the seeded database and brings the panel up with its key at keyState.</summary>
        PanelPeer StartWithPanel(byte keyState)
        {
            Seed();
            PanelPeer panel = new PanelPeer(Folder);
            try
            {
                StartModule("WMM_PANEL_PORT", panel.ModuleEnd);
                // The handshake runs in this order. The module announces itself with a six-byte
                // zero body. The panel answers with its type (2 here; the no-display test sends
                // 1). The module then asks for status with an empty body. The fourth status byte
                // is the key: 0 lands on the setup menu and 1 on run status.
                Assert.Equal(new byte[6], panel.WaitFor(GlobalVariables.NodetMWCI_PowerUpRptID));
                panel.Send(GlobalVariables.MWCItNode_PowerUpRptID, 2);
                Assert.Empty(panel.WaitFor(GlobalVariables.NodetMWCI_StatusRequestID));
                panel.Send(GlobalVariables.MWCItNode_StatusRptID, 2, 1, 3, keyState, 0);
                panel.Shows(keyState == 0 ? "General Settings" : "     Status     ");
                return panel;
            }
            catch (Exception)
            {
                panel.Dispose();
                throw;
            }
        }

        /// <summary>From the part tracking menu: picks part 5, second in the list, and opens its weld count.</summary>
        static void OpenWeldCount(PanelPeer panel, string count)
        {
            panel.Event(GlobalVariables.SELECT_ONE);
            panel.Shows("   Part Setup   ");
            panel.Event(GlobalVariables.SELECT_ONE);
            panel.Shows("1:Frame");
            panel.Event(GlobalVariables.DOWN_ARROW);
            panel.Shows("5:Bracket");
            panel.Event(GlobalVariables.SELECT_ONE);
            panel.Shows("  Welds on Part ");
            panel.Event(GlobalVariables.SELECT_ONE);
            panel.Shows("Weld Count:");
            // Values are shown padded to five characters, so "1    " cannot match a longer count.
            panel.Shows(count.PadRight(5));
        }

        [Fact]
        public void W12_the_panel_edits_a_parts_weld_count_and_the_module_rewrites_the_part_in_its_database()
        {
            using (PanelPeer panel = StartWithPanel(0))
            {
                panel.Event(GlobalVariables.MENU_UP);
                panel.Shows("  Part Tracking ");
                OpenWeldCount(panel, "1");
                panel.Event(GlobalVariables.UP_ARROW);
                panel.Shows("2    ");
                panel.Event(GlobalVariables.UP_ARROW);
                panel.Shows("3    ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("  Part Tracking ");
                // Raising part 5 to 3 welds rewrites it as IDs 1 to 3 with matching weld numbers
                // and one schedule row each. Part 1 is left as seeded.
                Assert.Equal("1/1/1 of 3, 2/2/1 of 3, 3/3/1 of 3", Welds(5));
                Assert.Equal("1/1/1 of 2, 2/2/1 of 2", Welds(1));

                // A count of 0 still writes one weld, and its ID is 1 for the part at any list position.
                OpenWeldCount(panel, "3");
                // From 3, three steps down reach 0.
                for (int i = 0; i < 3; i++)
                    panel.Event(GlobalVariables.DOWN_ARROW);
                panel.Shows("0    ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("  Part Tracking ");
                Assert.Equal("1/1/1 of 0", Welds(5));
            }
        }

        [Fact]
        public void W12_in_run_the_panel_selects_a_part_and_its_clamp_starts_and_ends_it_under_start_select_2()
        {
            using (PanelPeer panel = StartWithPanel(1))
            {
                panel.Event(GlobalVariables.MENU_DOWN);
                panel.Shows("   Part Select  ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("1:Frame");
                panel.Event(GlobalVariables.DOWN_ARROW);
                panel.Shows("5:Bracket");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("   Part Select  ");

                panel.Event(GlobalVariables.PART_CLAMP_CHANGE, 1);
                // Under start select 2 the clamp starts the part: trigger control 0 and stack
                // light 2. Unclamping at the end sets the stack light back to 0.
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_TriggerControlNoDisplayID));
                Assert.Equal(new byte[] { 2 }, panel.WaitFor(GlobalVariables.NodetMWCI_StackLightStateID));
                // The same clamp state again starts nothing: the next frame answers the menu key.
                panel.Event(GlobalVariables.PART_CLAMP_CHANGE, 1);
                panel.Event(GlobalVariables.MENU_UP);
                // Next is used rather than Shows, so any frame the repeated clamp caused would
                // come first and fail the ID check.
                Tuple<byte, byte[]> next = panel.Next();
                Assert.Equal(GlobalVariables.NodetMWCI_WriteDisplayID, next.Item1);
                Assert.Contains("     Status     ", Encoding.ASCII.GetString(next.Item2));
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("Part ID:Bracket");

                // Screen 35, the part-tracking display, steps through its pages while the part is
                // clamped, and once the part's first weld has ended it shows the weld's results.
                panel.Event(GlobalVariables.MENU_UP);
                panel.Shows("     Status     ");
                panel.Event(GlobalVariables.MENU_DOWN);
                panel.Shows("   Part Select  ");
                panel.Event(GlobalVariables.MENU_DOWN);
                panel.Shows("  Part Tracking ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("  Part Clamped  ");
                panel.Shows("Part ID: 0005");
                using (Peer pc = ConnectPc())
                using (Dsp.DspStandIn dsp = new Dsp.DspStandIn())
                {
                    pc.Send(Tests.Wmm.Frame.New(GlobalVariables.PCtNode_SensorRptConfigID, 1, 0));    // a 1 s weld
                    pc.Send(Tests.Wmm.Frame.Old(GlobalVariables.PCtNode_StatusRequestID, 0));
                    Assert.NotNull(pc.WaitFor(1));                                                     // the weld is on
                    List<float[]> samples = new List<float[]>();
                    for (int i = 0; i < 1000; i++)
                        samples.Add(new[] { 200f, 25f, 300f, 35f });
                    Assert.True(dsp.Write(1000, 0, samples));
                    panel.Shows("  Weld Results  ");
                }

                panel.Event(GlobalVariables.PART_CLAMP_CHANGE, 0);
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_StackLightStateID));
            }
            // The module's output must not mention an exception anywhere in the run.
            Assert.DoesNotContain(Output, l => l != null && l.Contains("Exception"));
        }

        [Fact]
        public void W12_a_start_select_set_on_the_screens_hands_part_start_to_the_no_display_panel()
        {
            using (PanelPeer panel = StartWithPanel(0))
            {
                panel.Event(GlobalVariables.MENU_DOWN);
                panel.Shows("  Part General  ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("    PT Enable   ");
                panel.Event(GlobalVariables.SELECT_TWO);
                panel.Shows(" Operation Mode ");
                panel.Event(GlobalVariables.SELECT_TWO);
                panel.Shows("  PT Start Mode ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("Centerpoint     ");
                // The start-mode list opens on the seeded start select, and three steps up reach
                // MWCI.
                for (int i = 0; i < 3; i++)
                    panel.Event(GlobalVariables.UP_ARROW);
                panel.Shows("MWCI            ");
                panel.Event(GlobalVariables.SELECT_ONE);
                panel.Shows("  Part General  ");
                panel.Event(GlobalVariables.KEY_CHANGE, 1);
                panel.Shows("     Status     ");

                // A no-display panel gets the part number (none yet) on two digits and an open solenoid.
                panel.Send(GlobalVariables.MWCItNode_PowerUpRptID, 1);
                Assert.Equal(new byte[] { 0, 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_DigitDisplayNoDisplayID));
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_SolenoidStateID));
                panel.WaitFor(GlobalVariables.NodetMWCI_StatusRequestID);
                panel.Send(GlobalVariables.MWCItNode_StatusRptID, 1, 1, 3, 1, 0);
                panel.Shows("     Status     ");

                // The display panel's clamp no longer starts a part: the next frame answers the part select.
                panel.Event(GlobalVariables.PART_CLAMP_CHANGE, 1);
                panel.Event(GlobalVariables.PART_SELECT_CHANGE_NO_DISPLAY);
                Tuple<byte, byte[]> next = panel.Next();
                Assert.Equal(GlobalVariables.NodetMWCI_DigitDisplayNoDisplayID, next.Item1);
                Assert.Equal(new byte[] { 1, 0 }, next.Item2);

                // The no-display clamp now starts the part and also drives the solenoid to 1.
                // Unclamping sets both the stack light and the solenoid back to 0.
                panel.Event(GlobalVariables.PART_CLAMP_CHANGE_NO_DISPLAY, 1);
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_TriggerControlNoDisplayID));
                Assert.Equal(new byte[] { 2 }, panel.WaitFor(GlobalVariables.NodetMWCI_StackLightStateID));
                Assert.Equal(new byte[] { 1 }, panel.WaitFor(GlobalVariables.NodetMWCI_SolenoidStateID));
                panel.Event(GlobalVariables.PART_CLAMP_CHANGE_NO_DISPLAY, 0);
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_StackLightStateID));
                Assert.Equal(new byte[] { 0 }, panel.WaitFor(GlobalVariables.NodetMWCI_SolenoidStateID));
            }
        }

        [Fact]
        public void W12_with_no_part_configured_the_panel_waits_and_is_served_once_the_pc_client_downloads_one()
        {
            using (PanelPeer panel = new PanelPeer(Folder))
            {
                StartModule("WMM_PANEL_PORT", panel.ModuleEnd);
                using (Peer pc = ConnectPc())
                {
                    // With no part in the database the module stays silent, without even its
                    // power-up report, for a full second.
                    Assert.Null(panel.Next(1000));
                    // Part configuration download: part 7 with no welds.
                    byte[] part = new byte[58];
                    part[0] = 7;
                    pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, part));
                    // The power-up report follows only once a part exists.
                    Assert.Equal(new byte[6], panel.WaitFor(GlobalVariables.NodetMWCI_PowerUpRptID));
                }
            }
        }

        // In-process rules: the handler driven through its rings.

        static MWCIHandler Handler(params ushort[] partIds)
        {
            // The handler's state lives in static GlobalVariables, so every in-process test
            // rebuilds the parts, screens, rings and active screen before use.
            GlobalVariables.lActivePartList.Clear();
            foreach (ushort id in partIds)
            {
                PartClass part = new PartClass();
                part.usPartID = id;
                part.sPartName.Append("Part" + id);
                part.sPartBarCode.Append(new string(' ', 20));
                GlobalVariables.lActivePartList.Add(part);
            }
            // Variable indexes this list by screen number, so it must hold a single load of the
            // screens.
            GlobalVariables.lMWCIScreenList.Clear();
            MWCIHandler h = new MWCIHandler();
            h.MWCILoadScreens();
            GlobalVariables.bMWCIReceiveBuffer.Clear();
            GlobalVariables.bMWCISendBuffer.Clear();
            GlobalVariables.bActiveMWCIScreen = S.MWCI_powerup_screen;
            GlobalVariables.bActiveMWCIDisplayScreen = S.MWCI_no_screen;
            GlobalVariables.usActiveWeldIndex = 0;
            GeneralStatic.TemporaryWeldandSchedule();
            return h;
        }

        static void Put(params byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                // The byte is stored before the write index moves past it.
                GlobalVariables.bMWCIReceiveBuffer.Value = b;
                GlobalVariables.bMWCIReceiveBuffer.NextWrite();
            }
        }

        /// <summary>Feeds events and lets the handler take every whole frame.</summary>
        static void Events(MWCIHandler h, params byte[] evAndState)
        {
            // Input comes as event and state pairs, so an odd count would read past the array.
            // Each event is parsed and acted on before the next is queued.
            for (int i = 0; i < evAndState.Length; i += 2)
            {
                Put(PanelPeer.Frame(GlobalVariables.MWCItNode_EventOccurredID, evAndState[i], evAndState[i + 1]));
                h.MWCIMessageHandler();
                h.MWCIScreenNavigator();
            }
        }

        /// <summary>Drops what the handler sent; the frames left to send, as "id:body" hex.</summary>
        static List<string> Sent()
        {
            List<string> frames = new List<string>();
            CircularList<byte> ring = GlobalVariables.bMWCISendBuffer;
            while (ring.Count > 0)
            {
                // The send ring holds only whole frames, and each is stepped over by its body
                // length plus seven. For example, "86:0200" is a nine-byte frame with ID 0x86 and
                // body 02 00.
                int i = ring.CurrentReadIndex;
                int len = ring.GetDataAtLocation(i + 3) | ring.GetDataAtLocation(i + 4) << 8;
                StringBuilder body = new StringBuilder();
                for (int j = 0; j < len; j++)
                    body.Append(ring.GetDataAtLocation(i + 5 + j).ToString("x2"));
                frames.Add(ring.GetDataAtLocation(i + 1).ToString("x2") + ":" + body);
                ring.CurrentReadIndex = i + len + 7;
            }
            return frames;
        }

        static GlobalVariables.MWCIScreenVariableDefinitionsClass Variable(S screen)
        {
            return GlobalVariables.lMWCIScreenList[(int)screen].lMWCIScreenVariableDefinitions[0];
        }

        /// <summary>Enters a screen as a key press would, loading its variable from the settings.</summary>
        static void Enter(MWCIHandler h, S screen)
        {
            GlobalVariables.bActiveMWCIScreen = screen;
            GlobalVariables.bActiveMWCIDisplayScreen = screen;
            h.MWCIScreenNavigator();
        }

        [Fact]
        public void Frames_with_a_bad_checksum_or_footer_or_a_length_past_the_buffer_are_skipped_and_a_split_frame_waits()
        {
            MWCIHandler h = Handler(1);
            byte[] setup = PanelPeer.Frame(GlobalVariables.MWCItNode_StatusRptID, 2, 1, 3, 0, 0);
            byte[] run = PanelPeer.Frame(GlobalVariables.MWCItNode_StatusRptID, 2, 1, 3, 1, 0);
            // In this 12-byte frame (five-byte body), index 10 is the checksum and 11 the footer.
            byte[] badSum = (byte[])run.Clone();
            badSum[10]++;
            byte[] badFooter = (byte[])run.Clone();
            badFooter[11] = 0x56;
            GlobalVariables.bActiveMWCIScreen = S.MWCI_powerup_screen;
            Put(badSum);
            Put(badFooter);
            Put(0xAA, 1, 0, 0x00, 0x02);    // body length 512
            Put(setup);
            // Enough passes to step past the two damaged frames and the oversized header to the
            // setup frame.
            for (int i = 0; i < 40; i++)
                h.MWCIMessageHandler();
            Assert.Equal(S.MWCI_startup_setup_screen, GlobalVariables.bActiveMWCIScreen);
            Assert.Equal(0, GlobalVariables.bMWCIReceiveBuffer.Count);

            // Eight bytes hold the header but not the whole frame. The handler must leave them in
            // place until the last four arrive, which the count of 8 confirms.
            Put(run[0], run[1], run[2], run[3], run[4], run[5], run[6], run[7]);
            h.MWCIMessageHandler();
            Assert.Equal(8, GlobalVariables.bMWCIReceiveBuffer.Count);
            Put(run[8], run[9], run[10], run[11]);
            h.MWCIMessageHandler();
            Assert.Equal(S.MWCI_run_status_select, GlobalVariables.bActiveMWCIScreen);
            Assert.Equal(0, GlobalVariables.bMWCIReceiveBuffer.Count);

            // A length of 249 to 511 never fits the 255 bytes the ring holds: the frame waits, and
            // the 512-byte frame array is never overrun.
            Put(0xAA, 1, 0, 0xFE, 0x01);
            Put(new byte[250]);
            h.MWCIMessageHandler();
            Assert.Equal(255, GlobalVariables.bMWCIReceiveBuffer.Count);
        }

        [Fact]
        public void The_key_picks_the_menus_and_the_keys_walk_each_screens_targets()
        {
            MWCIHandler h = Handler(1);
            Events(h, GlobalVariables.KEY_CHANGE, 0);
            Assert.Equal(S.MWCI_startup_setup_screen, GlobalVariables.bActiveMWCIScreen);
            Assert.Contains("84:0501001047656e6572616c2053657474696e6773", string.Join(" ", Sent()));
            List<S> seen = new List<S>();
            // MENU_DOWN walks the three setup menus and wraps back to the first.
            for (int i = 0; i < 3; i++)
            {
                Events(h, GlobalVariables.MENU_DOWN, 1);
                seen.Add(GlobalVariables.bActiveMWCIScreen);
            }
            Assert.Equal(new[] { S.MWCI_part_general, S.MWCI_part_tracking, S.MWCI_startup_setup_screen }, seen);
            Events(h, GlobalVariables.MENU_UP, 1);
            Assert.Equal(S.MWCI_part_tracking, GlobalVariables.bActiveMWCIScreen);
            // A key state other than 0 or 1 leaves the screen as it is.
            Events(h, GlobalVariables.KEY_CHANGE, 5);
            Assert.Equal(S.MWCI_part_tracking, GlobalVariables.bActiveMWCIScreen);

            // The run menus wrap as well: up from status reaches downtime select, and a weld state
            // event returns to status select.
            Events(h, GlobalVariables.KEY_CHANGE, 1, GlobalVariables.MENU_UP, 1);
            Assert.Equal(S.MWCI_run_downtime_select, GlobalVariables.bActiveMWCIScreen);
            Events(h, GlobalVariables.WELD_STATE, 1);
            Assert.Equal(S.MWCI_run_status_select, GlobalVariables.bActiveMWCIScreen);
            Events(h, GlobalVariables.SELECT_ONE, 1, GlobalVariables.SELECT_ONE, 1);
            Assert.Equal(S.MWCI_run_status_display, GlobalVariables.bActiveMWCIScreen);
        }

        [Fact]
        public void Arrows_keep_each_value_in_its_range_and_only_accept_stores_it()
        {
            MWCIHandler h = Handler(1);
            GlobalVariables.objActiveGeneralTable.bGasType = 8;
            Enter(h, S.MWCI_gasselection);
            Sent();
            // Gas type runs 0 to 8 and wraps, so up from 8 gives 0 and down from 0 gives 8.
            Events(h, GlobalVariables.UP_ARROW, 1);
            Assert.Equal(0, Variable(S.MWCI_gasselection).iWorkingVariable);
            Assert.Contains(Convert.ToHexString(Encoding.ASCII.GetBytes("Argon100        ")).ToLower(), Sent()[0]);
            Events(h, GlobalVariables.DOWN_ARROW, 1, GlobalVariables.DOWN_ARROW, 1);
            // SELECT_TWO leaves without storing; only SELECT_ONE writes the working value.
            Events(h, GlobalVariables.SELECT_TWO, 1);
            Assert.Equal(8, GlobalVariables.objActiveGeneralTable.bGasType);
            Enter(h, S.MWCI_gasselection);
            Events(h, GlobalVariables.DOWN_ARROW, 1, GlobalVariables.SELECT_ONE, 1);
            Assert.Equal(7, GlobalVariables.objActiveGeneralTable.bGasType);

            GlobalVariables.objActiveGeneralTable.bOperationalMode = 5;
            Enter(h, S.MWCI_ptmodeselection);
            // Mode runs 1 to 5, wrapping both ways.
            Events(h, GlobalVariables.UP_ARROW, 1);
            Assert.Equal(1, Variable(S.MWCI_ptmodeselection).iWorkingVariable);
            Events(h, GlobalVariables.DOWN_ARROW, 1);
            Assert.Equal(5, Variable(S.MWCI_ptmodeselection).iWorkingVariable);

            GlobalVariables.objActivePartGeneralTable.bPartStartSelect = 1;
            Enter(h, S.MWCI_ptstartselection);
            // Start select runs 1 to 8, so down from 1 wraps to 8.
            Events(h, GlobalVariables.DOWN_ARROW, 1);
            Assert.Equal(8, Variable(S.MWCI_ptstartselection).iWorkingVariable);

            GlobalVariables.objActiveGeneralTable.bSensorEnable = 0x05;
            Enter(h, S.MWCI_setup_voltageenable);
            // Each enable screen changes only its own bit of bSensorEnable. Here 0x05 becomes 0x07
            // by adding 0x02, and below 0x07 becomes 0x06 by dropping 0x01.
            Events(h, GlobalVariables.UP_ARROW, 1, GlobalVariables.UP_ARROW, 1, GlobalVariables.SELECT_ONE, 1);
            Assert.Equal(0x07, GlobalVariables.objActiveGeneralTable.bSensorEnable);
            Enter(h, S.MWCI_setup_gasenable);
            Events(h, GlobalVariables.DOWN_ARROW, 1, GlobalVariables.SELECT_ONE, 1);
            Assert.Equal(0x07, GlobalVariables.objActiveGeneralTable.bSensorEnable);
            Enter(h, S.MWCI_setup_currentenable);
            Events(h, GlobalVariables.DOWN_ARROW, 1, GlobalVariables.SELECT_ONE, 1);
            Assert.Equal(0x06, GlobalVariables.objActiveGeneralTable.bSensorEnable);

            // Weld count runs 0 to 2000 and wraps at both ends.
            GlobalVariables.lActivePartList[0].usNumberOfWelds = 2000;
            GlobalVariables.iMWCIPartSelectIndex = 0;
            Enter(h, S.MWCI_ptpartweldcount);
            Events(h, GlobalVariables.UP_ARROW, 1);
            Assert.Equal(0, Variable(S.MWCI_ptpartweldcount).iWorkingVariable);
            Events(h, GlobalVariables.DOWN_ARROW, 1);
            Assert.Equal(2000, Variable(S.MWCI_ptpartweldcount).iWorkingVariable);
        }

        [Fact]
        public void The_no_display_part_select_steps_through_part_ids_unless_clamped_and_ignore_weld_follows_its_switch()
        {
            MWCIHandler h = Handler(1, 2);
            GlobalVariables.objPartTracking.bClampState = false;
            // Part select steps through the active part IDs in list order and wraps, so from two
            // parts it goes to 2 and then 1. Each step sends the ID low byte first, as "86:0200".
            Events(h, GlobalVariables.PART_SELECT_CHANGE_NO_DISPLAY, 1);
            Assert.Equal(2, GlobalVariables.usCurrentPartID);
            Events(h, GlobalVariables.PART_SELECT_CHANGE_NO_DISPLAY, 1);
            Assert.Equal(1, GlobalVariables.usCurrentPartID);
            Assert.Equal(new List<string> { "86:0200", "86:0100" }, Sent());
            // Selecting also makes the part current, not only its ID.
            Assert.Equal("Part1", GlobalVariables.objCurrentPart.sPartName.ToString());

            // While the part is clamped the selection is frozen and nothing is sent.
            GlobalVariables.objPartTracking.bClampState = true;
            Events(h, GlobalVariables.PART_SELECT_CHANGE_NO_DISPLAY, 1);
            GlobalVariables.objPartTracking.bClampState = false;
            Assert.Equal(1, GlobalVariables.usCurrentPartID);
            Assert.Empty(Sent());

            Events(h, GlobalVariables.IGNORE_WELD_CHANGE_NO_DISPLAY, 1);
            Assert.True(GlobalVariables.objWeldProcess.bIgnoreWeld);
            Events(h, GlobalVariables.IGNORE_WELD_CHANGE_NO_DISPLAY, 0);
            Assert.False(GlobalVariables.objWeldProcess.bIgnoreWeld);
        }
    }
}
