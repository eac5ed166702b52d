/*
 * Starts the weld monitoring module through WmmTest, connects as the PC client and sends downloads
 * as frames. Each test compares the matching uploads with what was sent, and most repeat the check
 * after a restart. Pc must be used to connect because the version it reports decides which record
 * layouts the module reads and sends. Ask collects replies and skips alive requests, so assertions
 * see only the frames a request brings. The last test skips the module and drives the table
 * classes directly on a database built from the schema.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;
using WeldMonitoringModule;
using Xunit;

namespace Tests.Wmm
{
    /// <summary>
    /// W03 general configuration, W04 part-tracking general settings, W05 parts, W06 welds and
    /// weld classes: each download is read back with its upload, then again after a restart (the
    /// module loads its database at start).
    /// </summary>
    public class W03_W06Tests : WmmTest
    {
        /// <summary>A full weld configuration (0x20) as the upload sends it back: GMAW mode 11,
        /// current limits 350/120 A, contributors 0x9000 and 0x8001 (high bytes over 0x7F).</summary>
        static readonly byte[] WeldConfig = Hex(
            "0507000100035a50463c322802030b0f2a47050000de42000000000000c8420000000000007a44000000000000c842" +
            "00000000e80300000000af435a0000f042000000000000000000fc4164000000006464646464646400007a44000000" +
            "000000c8420000000000007a446400000000640000c84264000000006400007a446400000000640050c34600000000" +
            "000000440000000000000000000000c842000000000000c842000000000000c842000000000000c842000000000090" +
            "01800001005365616d206f6e65202020202020202020202020000000000050c34709");

        /// <summary>
        /// Reads pairs of hex digits; an odd trailing digit is dropped because the count rounds
        /// down, and a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        static byte[] Hex(string s)
        {
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(2 * i, 2), 16)).ToArray();
        }

        static byte[] Cat(params byte[][] parts)
        {
            // Concatenates the parts in argument order.
            return parts.SelectMany(p => p).ToArray();
        }

        static byte[] Text(string s, int n)
        {
            // Pads with spaces, not zeros, and never truncates: Text("CELL-7", 20) is 6 characters
            // and 14 spaces, but a string longer than n makes a longer field.
            return Encoding.ASCII.GetBytes(s.PadRight(n));
        }

        static byte[] U16(int v)
        {
            // Low byte first on any host: U16(7) is {7, 0}.
            return new byte[] { (byte)v, (byte)(v >> 8) };
        }

        /// <summary>A part configuration download (16), which its upload (0x10) echoes.</summary>
        static byte[] Part(int id, int welds, string name)
        {
            // 60 bytes: ID, weld count, one byte, three floats, 20-byte name at offset 17, 20-byte
            // barcode, one byte and a final 16-bit value that the 58-byte form leaves off.
            return Cat(U16(id), U16(welds), new byte[] { 1 }, BitConverter.GetBytes(30f), BitConverter.GetBytes(90f),
                BitConverter.GetBytes(2.5f), Text(name, 20), Text("BC-" + id, 20), new byte[] { 4 }, U16(3));
        }

        /// <summary>A reduced weld configuration (42), which its upload echoes.</summary>
        static byte[] Reduced(int part, int weld, int weldClass)
        {
            // 42 bytes: one byte, part, weld, two bytes with the weld class at offset 6, the weld
            // number again, a 20-byte name, then one byte, two 16-bit values and two floats.
            return Cat(new byte[] { 6 }, U16(part), U16(weld), new byte[] { 1, (byte)weldClass }, U16(weld), Text("Seam " + weld, 20),
                new byte[] { 1 }, U16(100), U16(900), BitConverter.GetBytes(1.5f), BitConverter.GetBytes(9.5f));
        }

        /// <summary>Connects as the PC client, reporting version 10.3.3.101 (the 4.06 fields on).</summary>
        Peer Pc()
        {
            Peer pc = ConnectPc();
            pc.Send(Frame.New(GlobalVariables.PCtNode_CPVersionID, 10, 3, 3, 101, 0));
            return pc;
        }

        /// <summary>The next count frames the request brings, alive requests skipped.</summary>
        static List<Frame> Ask(Peer pc, byte[] request, int count)
        {
            pc.Send(request);
            List<Frame> frames = new List<Frame>();
            // Blocks until count frames other than alive requests have arrived; a null frame fails
            // the test rather than ending the loop.
            while (frames.Count < count)
            {
                Frame f = pc.ReadFrame();
                Assert.NotNull(f);
                if (f.Id != AliveRequestId)
                    frames.Add(f);
            }
            return frames;
        }

        static byte[] PartList(Peer pc)
        {
            Frame list = Ask(pc, Frame.New(GlobalVariables.PCtNode_RequestListofPartsID), 1)[0];
            // The list data is the 16-bit IDs of the parts, two bytes each.
            Assert.Equal(GlobalVariables.NodetPC_ReportListOfPartsID, list.Id);
            return list.Data;
        }

        void Restart()
        {
            // Only what the module stored survives: the checks after this see the database, not
            // what was held in memory.
            StopModule();
            StartModule();
        }

        [Fact]
        public void W03_general_configuration_device_name_and_job_id_are_stored_and_loaded_at_start()
        {
            // Node name, mode 2, fault handling, gas, weld start, start current level 12.5, three
            // spares, report options ... torch control, AdvanceSettings2.
            byte[] general = Cat(Text("CELL-7", 20), new byte[] { 2, 1, 2, 3, 4, 5, 6, 3, 1 }, BitConverter.GetBytes(12.5f),
                new byte[] { 0, 0, 0, 7, 5, 0x40, 2, 3, 1, 10, 20, 30, 0x0F, 0x02, 1, 2, 1, 2, 6, 30, 7, 0, 15, 0, 23, 0, 1, 15, 0, 23, 0, 7, 0, 1, 2, 1 });
            // The upload sends the device name and two spares where the download has three.
            byte[] expected = Cat(Text("NODE-B", 20), general.Skip(20).Take(15).ToArray(), general.Skip(36).ToArray());
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_GeneralConfigDownloadID, general));
                pc.Send(Frame.New(GlobalVariables.PCtNode_SetDeviceNameID, Text("NODE-B", 20)));
                // The button report carries 7, 0, and the module passes these two bytes to the
                // power source as the job ID acknowledgement.
                pc.Send(Frame.New(GlobalVariables.PCtNode_ButtonReportID, 36, 7, 0));
                Assert.Equal(expected, Ask(pc, Frame.New(GlobalVariables.PCtNode_GeneralConfigRequestID), 1)[0].Data);
                Assert.Equal(new byte[] { 7, 0 }, WaitForPowerSource(GlobalVariables.ItAxE_AckJobID));
            }

            Restart();
            // The PLC peer connects before the PC client, so it is listening when the frame is
            // sent.
            using (Peer plc = new Peer(PlcPort))
            using (Peer pc = Pc())
            {
                Assert.Equal(expected, Ask(pc, Frame.New(GlobalVariables.PCtNode_GeneralConfigRequestID), 1)[0].Data);
                // The PLC gateway's frame, sent when the PC client's link completes, carries the
                // job ID in its fifth field.
                StringBuilder csv = new StringBuilder();
                // Reads one byte at a time until the fifth comma, so the fifth field is complete
                // before it is split out.
                while (csv.ToString().Count(c => c == ',') < 5)
                    csv.Append((char)plc.Read(1)[0]);
                Assert.Equal("7", csv.ToString().Split(',')[4]);
            }
        }

        [Fact]
        public void W03_W05_mode_1_holds_one_part_which_no_delete_all_removes_and_a_download_may_rename()
        {
            // All zeros except byte 20, the first after the name, which sets mode 1.
            byte[] general = new byte[69];
            general[20] = 1;
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(7, 1, "Bracket")));
                pc.Send(Frame.New(GlobalVariables.PCtNode_GeneralConfigDownloadID, general));
                pc.Send(Frame.New(GlobalVariables.PCtNode_ClearHistoricalDataID, 2));
                // After the delete-all, the list is a single entry with ID 0, not part 7.
                Assert.Equal(new byte[] { 0, 0 }, PartList(pc));
                // A download under a new ID renames the one part, which keeps its welds.
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(5, 0, "FIXTURE PART 5")));
                Assert.Equal(new byte[] { 5, 0 }, PartList(pc));
            }

            Restart();
            using (Peer pc = Pc())
            {
                Assert.Equal(new byte[] { 5, 0 }, PartList(pc));
                // 99 frames: the part record and one weld record for each of its 98 welds.
                List<Frame> part = Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigRequestID, 5, 0), 99);
                // The name sits at offset 17 of the part record, after ID, count, one byte and
                // three floats.
                Assert.Equal("FIXTURE PART 5", Encoding.ASCII.GetString(part[0].Data, 17, 20).Trim());
                // Offset 2 holds the weld count, 98, not the 0 sent in the last download.
                Assert.Equal(98, BitConverter.ToUInt16(part[0].Data, 2));
                Assert.True(part.Skip(1).All(f => f.Id == GlobalVariables.PCtNode_WeldConfigDownloadID));
                Assert.Equal("Weld 98", Encoding.ASCII.GetString(part[98].Data, 193, 20).Trim());
                // The one part is the current part again: a resynch to weld 1 finds that weld.
                pc.Send(Frame.New(GlobalVariables.PCtNode_ButtonReportID, 25, 1, 0));
                Assert.NotNull(pc.WaitFor(GlobalVariables.PCtNode_ButtonReportID));
            }
        }

        [Fact]
        public void W03_W05_a_pc_client_before_10_3_3_101_sends_no_advance_settings_2_nor_part_access_level()
        {
            byte[] general = new byte[69];
            // The last byte of the 69-byte download.
            general[68] = 5;
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_GeneralConfigDownloadID, general));
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(7, 0, "Bracket")));
                Assert.Equal(5, Ask(pc, Frame.New(GlobalVariables.PCtNode_GeneralConfigRequestID), 1)[0].Data[67]);

                pc.Send(Frame.New(GlobalVariables.PCtNode_CPVersionID, 10, 3, 3, 100, 0));
                general[67] = 9;
                // Without AdvanceSettings2 the download is 68 bytes, and the value at 67 is now
                // the torch control.
                pc.Send(Frame.New(GlobalVariables.PCtNode_GeneralConfigDownloadID, general.Take(68).ToArray()));
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(7, 0, "Bracket").Take(58).ToArray()));
                // The upload has one spare byte fewer: WeldFaultTorchControl at 66, AdvanceSettings2 at 67.
                Assert.Equal(new byte[] { 9, 0 }, Ask(pc, Frame.New(GlobalVariables.PCtNode_GeneralConfigRequestID), 1)[0].Data.Skip(66));
                // The 58-byte download comes back with a zero 16-bit access level appended, in the
                // 60-byte layout.
                Assert.Equal(Cat(Part(7, 0, "Bracket").Take(58).ToArray(), U16(0)), Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigRequestID, 7, 0), 1)[0].Data);
            }
        }

        [Fact]
        public void W04_part_tracking_general_settings_are_stored_and_loaded_at_start()
        {
            // 18 bytes, read back unchanged both before and after the restart.
            byte[] settings = { 1, 2, 3, 4, 5, 6, 7, 8, 0, 2, 0x20, 9, 1, 40, 1, 3, 1, 2 };
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartGeneralConfigDownloadID, settings));
                Assert.Equal(settings, Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigGeneralRequestID), 1)[0].Data);
            }

            Restart();
            using (Peer pc = Pc())
            {
                Assert.Equal(settings, Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigGeneralRequestID), 1)[0].Data);
            }
        }

        [Fact]
        public void W05_parts_are_downloaded_listed_uploaded_and_deleted_and_the_list_survives_a_restart()
        {
            StartModule();
            using (Peer pc = Pc())
            {
                foreach (int id in new[] { 7, 9, 11 })
                    pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(id, 0, "Part " + id)));
                // A second download under ID 9 replaces that part's record.
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(9, 0, "Frame")));
                // Asks for parts 11 and 12 to be deleted; 12 was never downloaded.
                pc.Send(Frame.New(GlobalVariables.PCtNode_ReportListofDeletedPartsID, Cat(U16(11), U16(12))));
                pc.Send(Frame.New(GlobalVariables.PCtNode_ClearHistoricalDataID, 1));
                // Part 11 is gone and 7 and 9 stay after the clear with argument 1.
                Assert.Equal(Cat(U16(7), U16(9)), PartList(pc));
                Assert.Equal(Part(9, 0, "Frame"), Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigRequestID, 9, 0), 1)[0].Data);
            }

            Restart();
            using (Peer pc = Pc())
            {
                Assert.Equal(Cat(U16(7), U16(9)), PartList(pc));
                // The complete-part upload echoes the same record as the part configuration
                // request.
                Assert.Equal(Part(9, 0, "Frame"), Ask(pc, Frame.New(GlobalVariables.PCtNode_UploadCompletePartID, 9, 0), 1)[0].Data);
                pc.Send(Frame.New(GlobalVariables.PCtNode_ClearHistoricalDataID, 2));
                // The clear with argument 2 removes every part, and the restart below shows the
                // empty list was stored.
                Assert.Empty(PartList(pc));
            }

            Restart();
            using (Peer pc = Pc())
            {
                Assert.Empty(PartList(pc));
            }
        }

        [Fact]
        public void W05_a_serialized_part_reads_back_its_name_without_the_barcode()
        {
            PartClass part = new PartClass();
            part.usPartID = 7;
            part.sPartName.Append("Frame");
            part.sPartBarCode.Append("BC123");

            // Only the ID and name are compared after the round trip; the barcode is not.
            PartClass back = part.Deserialize(part.Serialize());

            Assert.Equal(7, back.usPartID);
            // The name buffer comes back zero-padded, hence the trim.
            Assert.Equal("Frame", back.sPartName.ToString().TrimEnd('\0'));
        }

        [Fact]
        public void W06_welds_full_and_reduced_and_weld_classes_are_uploaded_with_their_part_and_survive_a_restart()
        {
            // 233 bytes of values cycling from 1 to 50, so every byte is non-zero.
            byte[] weldClass = Enumerable.Range(0, 233).Select(i => (byte)(i % 50 + 1)).ToArray();
            // The first 65 bytes are replaced: the class number 3 that the reduced weld names, a
            // byte, a 50-character name and 13 more bytes.
            Cat(new byte[] { 3, 1 }, Text("Fillet class three", 50), new byte[] { 95, 85, 75, 65, 55, 45, 4, 6, 11, 7, 0, 0x25, 0x46 }).CopyTo(weldClass, 0);
            byte[] partRequest = Frame.New(GlobalVariables.PCtNode_PartConfigRequestID, 7, 0);
            // Asks for weld 1 of part 7.
            byte[] weldRequest = Frame.New(GlobalVariables.PCtNode_WeldConfigRequestID, 7, 0, 1, 0);
            List<Frame> part;
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(7, 2, "Bracket")));
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldConfigDownloadID, WeldConfig));
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldConfigReducedDownloadID, Reduced(7, 2, 3)));
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldClassDownloadID, weldClass));
                part = Ask(pc, partRequest, 4);
                // The part upload sends, in this order, the part (0x10), full weld (0x20), reduced
                // weld (42) and weld class (40).
                Assert.Equal(new byte[] { 0x10, 0x20, 42, 40 }, part.Select(f => f.Id));
                Assert.Equal(WeldConfig, part[1].Data);
                Assert.Equal(Reduced(7, 2, 3), part[2].Data);
                // Only the first 62 bytes of the class record are compared.
                Assert.Equal(weldClass.Take(62), part[3].Data.Take(62));
                Assert.Equal(WeldConfig, Ask(pc, weldRequest, 1)[0].Data);
            }

            Restart();
            using (Peer pc = Pc())
            {
                List<Frame> again = Ask(pc, partRequest, 4);
                for (int i = 0; i < 4; i++)
                    Assert.Equal(part[i].Bytes, again[i].Bytes);
                Assert.Equal(WeldConfig, Ask(pc, weldRequest, 1)[0].Data);
            }
        }

        [Fact]
        public void W06_requests_for_an_unknown_part_weld_or_class_send_nothing_and_the_stream_goes_on()
        {
            StartModule();
            using (Peer pc = Pc())
            {
                pc.Send(Frame.New(GlobalVariables.PCtNode_PartConfigDownloadID, Part(7, 1, "Bracket")));
                // Weld 1 names class 5, which was never downloaded.
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldConfigReducedDownloadID, Reduced(7, 1, 5)));
                // Part 8 does not exist, and part 7 has no weld 2 on record; neither request adds
                // a frame to the stream.
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldConfigRequestID, 8, 0, 1, 0));
                pc.Send(Frame.New(GlobalVariables.PCtNode_WeldConfigRequestID, 7, 0, 2, 0));
                // The part request brings the part and its reduced weld, and no class frame for
                // the missing class 5.
                List<Frame> frames = Ask(pc, Frame.New(GlobalVariables.PCtNode_PartConfigRequestID, 7, 0), 2);
                Assert.Equal(new byte[] { 0x10, 42 }, frames.Select(f => f.Id));
                // The part list still answers after the requests that got no reply.
                Assert.Equal(U16(7), PartList(pc));
            }
        }

        [Fact]
        public void Tables_rewrite_rows_in_place_and_a_deleted_part_takes_its_welds_and_schedules()
        {
            string database = Path.Combine(Folder, "tables.sqlite");
            // The schema is run on an empty file opened through DataStore, so the table classes
            // work on a known empty database.
            File.Create(database).Dispose();
            Assert.True(DataStore.OpenConnection(database));
            using (SqlCeCommand cmd = new SqlCeCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")), DataStore.Connection))
                cmd.ExecuteNonQuery();
            // With the general table empty, reading it returns false.
            Assert.False(new TableGeneral().ReadGeneralTable());

            TableWeld welds = new TableWeld();
            TableWeldSchedule schedules = new TableWeldSchedule();
            // Parts 7 and 8 each get welds 1–3, with durations equal to the weld ID, and a
            // schedule for each weld.
            foreach (ushort part in new ushort[] { 7, 8 })
                for (ushort id = 1; id <= 3; id++)
                {
                    Weld weld = new Weld();
                    weld.InitToDefaults();
                    weld.usWeldID = id;
                    weld.fDurationUpperLimit = id;
                    welds.WriteWeldConfigDownloadToDatabase(weld, part);
                    schedules.WriteWeldScheduleDownloadToDatabase(new WeldSchedule(), part, id);
                }
            // Rewrites weld 1 of part 7 without InitToDefaults.
            Weld first = new Weld();
            first.usWeldID = 1;
            first.fDurationUpperLimit = 10;
            welds.WriteWeldConfigDownloadToDatabase(first, 7);
            List<Weld> stored = TableRecord.ReadAll<Weld>("tblWeld", new[] { "usPartID" }, new object[] { 7 });
            // The order 10, 2, 3 shows weld 1 rewritten in its place and not added as a fourth
            // row.
            Assert.Equal(new float[] { 10, 2, 3 }, stored.Select(w => w.fDurationUpperLimit));

            // Deleting part 7 also removes its welds and schedules, while part 8 keeps its three
            // welds.
            new TablePart().DeleteSpecificPartFromTblPart(7);
            Assert.Empty(TableRecord.ReadAll<Weld>("tblWeld", new[] { "usPartID" }, new object[] { 7 }));
            Assert.Empty(TableRecord.ReadAll<WeldSchedule>("tblWeldSchedule", new[] { "usPartID" }, new object[] { 7 }));
            Assert.Equal(3, TableRecord.ReadAll<Weld>("tblWeld", new[] { "usPartID" }, new object[] { 8 }).Count);
        }
    }
}
