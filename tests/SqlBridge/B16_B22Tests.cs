/*
 * Builds binary records in the layouts the bridge commands use, writes them into memory-mapped
 * views, and runs commands through the factory, or by reflection for commands without an
 * identifier. Each test then checks the SQLite rows through Sql and the bytes the command left in
 * a view. Every test starts from the fresh database its base class makes. Records join a 16-byte
 * SYSTEMTIME stamp, 16-bit and 32-bit values in BitConverter's byte order, and fixed-size
 * zero-padded UTF-16 text.
 */
using System;
using System.Linq;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.Win32;
using Xunit;

namespace Tests.SqlBridge
{
    /// <summary>
    /// B16 error log; B17 error definitions, priorities and languages; B18 system change log; B19
    /// production (ADM) logs; B20 secondary-circuit history; B21 calibration; B22 wire spool and wire used.
    /// </summary>
    public class B16_B22Tests : BridgeTest
    {
        /// <summary>
        /// Fixed stamp shared by the records. It is in whole seconds, so it survives a SYSTEMTIME
        /// round trip and matches the text stamps some tests seed by SQL.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2026, 12, 14, 10, 20, 30);

        static byte[] Cat(params byte[][] parts)
        {
            // Joins the parts in argument order; every record layout in this file is built by
            // joining fields this way.
            return parts.SelectMany(p => p).ToArray();
        }

        static byte[] Time(DateTime t)
        {
            // A Win32 SYSTEMTIME is eight 16-bit fields, so each stamp takes 16 bytes. That is why
            // the no-blob record heads below are 24 bytes: a stamp plus four shorts.
            return SystemTime.FromDateTime(t).ToByteArray();
        }

        static byte[] Shorts(params int[] values)
        {
            // Each value is cast to short and emitted as two bytes; a value that does not fit in
            // 16 bits is cut down by the cast.
            return values.SelectMany(v => BitConverter.GetBytes((short)v)).ToArray();
        }

        static byte[] Ints(params int[] values)
        {
            // Four bytes per value, used for the 32-bit fields such as the secondary-circuit
            // readings and inches of wire.
            return values.SelectMany(v => BitConverter.GetBytes(v)).ToArray();
        }

        static byte[] Text(string text, int size)
        {
            byte[] field = new byte[size];
            // Text is zero-padded to the fixed field size, and text that encodes longer than size
            // makes CopyTo throw. Example: "Arc lost" fills 16 of the 520 bytes.
            Encoding.Unicode.GetBytes(text).CopyTo(field, 0);
            return field;
        }

        /// <summary>Message fields: the two bytes after the identifier, then 16-bit values from offset 4.</summary>
        static byte[] Fields(params int[] values)
        {
            // BuildMessage puts the identifier at offsets 0–1 and the fields from offset 2. These
            // two zero bytes fill offsets 2–3, so Fields(1, 6) puts 1 at offset 4 and 6 at offset
            // 6.
            return Cat(new byte[2], Shorts(values));
        }

        /// <summary>Runs an orphan command (no identifier, no factory case), built as its job builds it.</summary>
        static ProcessResult RunOrphan(string className, string name, byte[] fields = null)
        {
            // Looks the command class up by name in the assembly that holds Command. A misspelled
            // name yields null, and the CreateInstance call below then fails.
            Type type = typeof(Command).Assembly.GetType("OpenNETCF.SqlBridge.DataObjects.Commands." + className);
            // Identifier 0 goes into the message because the class is built straight from the
            // message; the factory never picks it.
            Command command = (Command)Activator.CreateInstance(type, BuildMessage((CommandIdentifier)0, name, fields));
            return command.Process();
        }

        static byte[] ErrorRecord(DateTime t, int bank, int type, string blob)
        {
            // Error log record: a 16-byte stamp, then bank, two fixed shorts, the error type and a
            // 520-byte text field. The first 24 bytes are what the no-blob reader returns.
            return Cat(Time(t), Shorts(bank, 2, 3, type), Text(blob, 520));
        }

        // ---- B16 error log ----

        [Fact]
        public void B16_an_error_is_logged_read_back_with_and_without_its_text_and_cleared()
        {
            byte[] record = ErrorRecord(T0, 1, 4, "Arc lost");
            WriteView("E", record);
            Assert.Equal(1, Run(CommandIdentifier.SetErrorLog, "E").recordsAffected);
            // The column holds the text without its zero padding, as the plain string comparison
            // shows.
            Assert.Equal("Arc lost", Sql("SELECT [Error Blob] FROM ErrorLog"));

            Assert.Equal(1, Run(CommandIdentifier.GetErrorLog, "E", Fields(0, 0)).recordsAffected);
            // The full reader writes the record back, blob included, in exactly the layout it was
            // written.
            Assert.Equal(record, ReadView("E"));
            Assert.Equal(1, Run(CommandIdentifier.GetErrorLogNoBlob, "N", Fields(0, 0)).recordsAffected);
            // The no-blob reader stops after the stamp and the four shorts.
            Assert.Equal(record.Take(24), ReadView("N"));

            Assert.Equal(1, Run(CommandIdentifier.ClearErrorLog, "").recordsAffected);
            // ExecuteScalar gives a long for COUNT(*) under SQLite, hence 0L.
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM ErrorLog"));
        }

        [Theory]
        [InlineData("50", "50,51")]
        [InlineData("30,31,130", "130,131")]
        public void B16_the_error_log_keeps_the_latest_100_log_indexes(string seeded, string kept)
        {
            // Seeding rows directly sets LogIndex. The bridge's insert then gives the new row the
            // next index above the largest, as the expected results show.
            foreach (string index in seeded.Split(','))
                Sql("INSERT INTO ErrorLog (LogIndex, [Error Type]) VALUES (" + index + ", 1)");
            WriteView("E", ErrorRecord(T0, 1, 4, "x"));

            Run(CommandIdentifier.SetErrorLog, "E");

            // Worked case: with 30, 31 and 130 seeded, the new row gets 131, and rows 100 or more
            // below it (30 and 31) are deleted, leaving 130,131. With only 50 seeded, no row is
            // that far below the new 51.
            Assert.Equal(kept, Sql("SELECT group_concat(LogIndex) FROM (SELECT LogIndex FROM ErrorLog ORDER BY LogIndex)"));
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        [InlineData(3600, 2)]
        public void B16_errors_stamped_before_the_cutoff_are_cleared(int cutoffSeconds, int cleared)
        {
            // Logs two errors one second apart, at T0 and T0 + 1 s.
            foreach (int s in new[] { 0, 1 })
            {
                WriteView("E", ErrorRecord(T0.AddSeconds(s), 1, 4, "x"));
                Run(CommandIdentifier.SetErrorLog, "E");
            }

            // The cutoff is strict. At T0 no row is earlier; at T0 + 1 s only the T0 row is; an
            // hour on, both are. The fields are two zero bytes, then the cutoff stamp from offset
            // 4.
            Assert.Equal(cleared, Run(CommandIdentifier.ClearErrorTimesLog, "", Cat(new byte[2], Time(T0.AddSeconds(cutoffSeconds)))).recordsAffected);
        }

        [Theory]
        [InlineData("GetErrorTypeLog", 5)]
        [InlineData("GetBankErrorLog", 2)]
        public void B16_the_orphan_filters_match_the_quoted_number(string orphan, int value)
        {
            // The records differ in bank (1 against 2) and type (4 against 5), so each filter
            // value picks only the second record.
            foreach (byte[] record in new[] { ErrorRecord(T0, 1, 4, "a"), ErrorRecord(T0, 2, 5, "b") })
            {
                WriteView("E", record);
                Run(CommandIdentifier.SetErrorLog, "E");
            }

            // The number goes in as the first 16-bit field, and the matching record is written to
            // the view in full.
            Assert.Equal(1, RunOrphan(orphan, "F", Fields(value)).recordsAffected);
            Assert.Equal(ErrorRecord(T0, 2, 5, "b"), ReadView("F"));
        }

        // ---- B17 error definitions, priorities and languages ----

        [Fact]
        public void B17_an_error_definition_is_stored_read_back_and_cleared()
        {
            // Definition record: a 16-bit error id followed by a 100-byte text field.
            byte[] record = Cat(Shorts(7), Text("Wire stall", 100));
            WriteView("L", record);
            Assert.Equal(1, Run(CommandIdentifier.SetErrorList, "L").recordsAffected);
            Assert.Equal("Wire stall", Sql("SELECT [Error Blob] FROM ErrorList WHERE [Error ID] = 7"));

            Assert.Equal(1, Run(CommandIdentifier.GetErrorList, "L").recordsAffected);
            Assert.Equal(record, ReadView("L"));
            // Clearing reports one row, the one just stored.
            Assert.Equal(1, Run(CommandIdentifier.ClearErrorList, "").recordsAffected);
        }

        [Fact]
        public void B17_priorities_come_in_error_id_order_and_texts_in_the_asked_language()
        {
            // Rows are inserted out of id order, so the ascending order in the view comes from the
            // command itself and not from insertion.
            Sql("INSERT INTO Error_List VALUES (20, 1, 0), (10, 2, 1)");
            Sql("INSERT INTO ErrorLanguageLookup (ID, Language, ErrorLogMessage, UIBoldMessage, UIErrorMessage, UISolutionMessage, UILEDMessage) " +
                "VALUES (4, 1, 'Arc lost', 'Bold', 'Error', 'Fix', 'E4'), (4, 2, 'Arc perdu', 'Gras', 'Erreur', 'Solution', 'E4')");

            Assert.Equal(2, Run(CommandIdentifier.GetErrorsAndPriorities, "P").recordsAffected);
            // Each row becomes three shorts, and id 10 comes first although it was inserted
            // second.
            Assert.Equal(Shorts(10, 2, 1, 20, 1, 0), ReadView("P"));

            // Fields(4, 2) asks for error id 4 in language 2, and only the second lookup row
            // matches.
            Assert.Equal(1, Run(CommandIdentifier.GetErrorLanguage, "T", Fields(4, 2)).recordsAffected);
            // Four fixed fields of 200, 200, 200 and 60 bytes; ErrorLogMessage is not part of this
            // record.
            Assert.Equal(Cat(Text("Gras", 200), Text("Erreur", 200), Text("Solution", 200), Text("E4", 60)), ReadView("T"));
        }

        [Fact]
        public void B17_the_log_lookup_gives_one_text_per_logged_error_of_a_known_type()
        {
            Sql("INSERT INTO ErrorLanguageLookup (ID, Language, ErrorLogMessage) VALUES (4, 1, 'Arc lost'), (5, 1, 'Gas low')");
            // Logs types 4, 4 and 6. Type 6 has no lookup row, and type 5 has a lookup row but no
            // logged error.
            foreach (int type in new[] { 4, 4, 6 })
            {
                WriteView("E", ErrorRecord(T0, 1, type, "x"));
                Run(CommandIdentifier.SetErrorLog, "E");
            }

            // Hence 2 records: one per logged error whose type has a text, so the repeated type 4
            // gives two.
            Assert.Equal(2, Run(CommandIdentifier.GetErrorLogLanguageLookup, "K", Fields(1, 0)).recordsAffected);
            // Each record is the 16-bit type followed by a 260-byte text field.
            byte[] one = Cat(Shorts(4), Text("Arc lost", 260));
            Assert.Equal(Cat(one, one), ReadView("K"));
        }

        // ---- B18 system change log ----

        static byte[] SystemRecord(DateTime t, int type, string blob)
        {
            // Uses the same 24-byte head as the error record with a 260-byte text field. The
            // fourth short is the log type that the type readers filter on.
            return Cat(Time(t), Shorts(1, 2, 3, type), Text(blob, 260));
        }

        [Fact]
        public void B18_system_changes_are_logged_read_newest_first_and_cleared()
        {
            byte[] older = SystemRecord(T0, 7, "Short term reset");
            byte[] newer = SystemRecord(T0.AddHours(1), 11, "New spool");
            foreach (byte[] record in new[] { older, newer })
            {
                WriteView("S", record);
                Assert.Equal(1, Run(CommandIdentifier.SetSystemLog, "S").recordsAffected);
            }
            Assert.Equal("New spool", Sql("SELECT [System Data Blob] FROM SystemChangeLog WHERE [System Log Type] = 11"));

            Assert.Equal(2, Run(CommandIdentifier.GetSystemLog, "S").recordsAffected);
            // The log is read newest first, so the record inserted second comes first.
            Assert.Equal(Cat(newer, older), ReadView("S"));
            Assert.Equal(2, Run(CommandIdentifier.GetSystemLogNoBlob, "N").recordsAffected);
            // The no-blob form keeps only the 24-byte heads, in the same newest-first order.
            Assert.Equal(Cat(newer.Take(24).ToArray(), older.Take(24).ToArray()), ReadView("N"));

            Assert.Equal(2, Run(CommandIdentifier.ClearSystemLog, "").recordsAffected);
        }

        [Theory]
        [InlineData(CommandIdentifier.GetSystemLogShortTermDataReset, new short[] { 7, 15 })]
        [InlineData(CommandIdentifier.GetAutoCalDoneLog, new short[] { 15 })]
        public void B18_B21_log_type_readers_take_only_their_types(CommandIdentifier id, short[] types)
        {
            // Logs three types under one stamp; each reader must take only its own subset.
            foreach (int type in new[] { 7, 11, 15 })
            {
                WriteView("S", SystemRecord(T0, type, "x"));
                Run(CommandIdentifier.SetSystemLog, "S");
            }

            Assert.Equal(types.Length, Run(id, "V").recordsAffected);
            byte[] view = ReadView("V");
            // The readers return 24-byte heads, so each record's type short sits at offset 16 + 3
            // × 2 = 22. The short-term reader yields 7 and 15, and the auto-cal reader yields 15
            // alone.
            Assert.Equal(types, Enumerable.Range(0, types.Length).Select(i => BitConverter.ToInt16(view, i * 24 + 22)));
        }

        // ---- B19 production (ADM) logs: orphan commands only ----

        static byte[] BankAdmRecord(DateTime stamp, int welds)
        {
            // Bank ADM record: two stamps, one 32-bit value, five 32-bit counters with the weld
            // count last, two shorts, a third stamp and a final short, 78 bytes in all.
            return Cat(Time(stamp), Time(stamp.AddHours(8)), Ints(3), Ints(100, 200, 300, 40, welds), Shorts(5, 6),
                Time(stamp.AddHours(2)), Shorts(1));
        }

        [Fact]
        public void B19_a_bank_adm_log_is_inserted_then_updated_and_read_by_its_time_stamp()
        {
            WriteView("B", BankAdmRecord(T0, 10));
            // The 18 bytes are a field block: two bytes, then a 16-byte stamp field.
            Assert.Equal(1, RunOrphan("SetBankAdmLog", "B", new byte[18]).recordsAffected);
            WriteView("B", BankAdmRecord(T0, 12));
            // With the record's own stamp in the fields, this write changes the existing row
            // rather than adding one, as the count of 1 confirms.
            Assert.Equal(1, RunOrphan("SetBankAdmLog", "B", Cat(new byte[2], Time(T0))).recordsAffected);
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM BankADM"));

            Assert.Equal(1, RunOrphan("GetBankAdmLog", "R", Cat(new byte[2], Time(T0))).recordsAffected);
            // Reading by that stamp returns the updated record with 12 welds.
            Assert.Equal(BankAdmRecord(T0, 12), ReadView("R"));
        }

        [Fact]
        public void B19_weld_adm_rows_are_read_by_position_and_the_weld_log_without_blob()
        {
            // Seeds one WeldADM row: a text stamp, 7, then the values 1 to 22.
            Sql("INSERT INTO WeldADM VALUES ('2026-12-14 10:20:30', 7, " + string.Join(", ", Enumerable.Range(1, 22)) + ")");
            Sql("INSERT INTO WeldLog (BankNumber, WeldNumber, [TimeStamp], CommandVorT, CommandSAorI, CommandWFSorAmps, ActualVolts, ActualAmps, ActualWFS) " +
                "VALUES (1, 2, '2026-12-14 10:20:30', 3, 4, 5, 6, 7, 8)");

            Assert.Equal(1, RunOrphan("GetWeldFileAdmLog", "W", Cat(new byte[2], Time(T0))).recordsAffected);
            byte[] adm = ReadView("W");
            Assert.Equal(64, adm.Length);
            // Only the total length and the first 18 bytes (the stamp, then 7) are checked.
            Assert.Equal(Cat(Time(T0), Shorts(7)), adm.Take(18));

            Assert.Equal(1, RunOrphan("GetWeldLogNoBlob", "L").recordsAffected);
            // Weld log without blob: bank and weld number, the stamp, then the six command and
            // actual values as shorts.
            Assert.Equal(Cat(Shorts(1, 2), Time(T0), Shorts(3, 4, 5, 6, 7, 8)), ReadView("L"));
        }

        // ---- B20 secondary-circuit history ----

        static byte[] SecondaryRecord(DateTime t, int first)
        {
            // Secondary record: a stamp plus twelve consecutive 32-bit values starting at first,
            // so each value's position can be read off from its number.
            return Cat(Time(t), Ints(Enumerable.Range(first, 12).ToArray()));
        }

        [Fact]
        public void B20_secondary_measurements_are_logged_and_the_latest_read_back()
        {
            // With an empty table the command still runs, but it reports view number 0.
            Assert.Equal(0, Run(CommandIdentifier.GetLatestSecondaryLog, "L").viewNumber);

            byte[] older = SecondaryRecord(T0, 100);
            byte[] newer = SecondaryRecord(T0.AddHours(1), 200);
            foreach (byte[] record in new[] { older, newer })
            {
                WriteView("S", record);
                Assert.Equal(1, Run(CommandIdentifier.SetSecondaryHistLog, "S").recordsAffected);
            }

            Assert.Equal(1, Run(CommandIdentifier.GetLatestSecondaryLog, "L").recordsAffected);
            // Only the newest record comes back, in the layout it was written.
            Assert.Equal(newer, ReadView("L"));

            // No-blob records: torch volts, torch resistance, cable volts, current, cable resistance, pass/fail.
            Assert.Equal(2, Run(CommandIdentifier.GetSecondaryLogNoBlob, "N").recordsAffected);
            // For each record, newest first, the no-blob form picks values 0, 2, 3, 1, 4 and 5 of
            // the twelve, giving 200, 202, 203, 201, 204, 205 for the newer record.
            Assert.Equal(Cat(Time(T0.AddHours(1)), Ints(200, 202, 203, 201, 204, 205), Time(T0), Ints(100, 102, 103, 101, 104, 105)),
                ReadView("N"));
        }

        [Fact]
        public void B20_the_configuration_only_insert_meets_the_same_table()
        {
            // This record holds twelve 16-bit values, unlike the 32-bit values of the full record.
            WriteView("C", Cat(Time(T0), Shorts(Enumerable.Range(1, 12).ToArray())));

            Assert.Equal(1, RunOrphan("SetSecondaryLogConfigOnly", "C").recordsAffected);

            // The first value lands in [Selected Torch] and the last in [Pass_Fail], in the same
            // table the full records go to.
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM SecondaryHistoricalLog WHERE [Selected Torch] = 1 AND [Pass_Fail] = 12"));
            Assert.Equal(1, Run(CommandIdentifier.GetSecondaryLogNoBlob, "N").recordsAffected);
        }

        // ---- B21 auto and manual calibration ----

        [Theory]
        [InlineData(CommandIdentifier.SetAutoCalMinVolts, "MinVoltsCalPoint", "MinVoltsCalStatus")]
        [InlineData(CommandIdentifier.SetAutoCalMaxVolts, "MaxVoltsCalPoint", "MaxVoltsCalStatus")]
        [InlineData(CommandIdentifier.SetAutoCalMinWfs, "MinWFSCalPoint", "MinWFSCalStatus")]
        [InlineData(CommandIdentifier.SetAutoCalMaxWfs, "MaxWFSCalPoint", "MaxWFSCalStatus")]
        public void B21_an_auto_cal_point_is_stored_marked_done_and_clears_the_manual_status(CommandIdentifier id, string point, string status)
        {
            // Manual status is set first, so the test can see the auto-cal write reset it.
            Sql("UPDATE AutoCalVariables SET ManualCalStatus = 1");

            // The cal point travels as the first 16-bit field; the name is empty because no view
            // is used.
            Assert.Equal(1, Run(id, "", Fields(345)).recordsAffected);

            // Joins point, status and manual status with '|'. Expected: point 345, status 1,
            // manual status 0.
            Assert.Equal("345|1|0", Sql("SELECT " + point + " || '|' || " + status + " || '|' || ManualCalStatus FROM AutoCalVariables"));
        }

        [Fact]
        public void B21_manual_calibration_is_stored_and_read_back_and_auto_flags_cleared()
        {
            // Seeds limits and sets two auto status flags that the clear must reset.
            Sql("UPDATE AutoCalVariables SET MinVolts = 10, MaxVolts = 40, MinWFS = 50, MaxWFS = 700, MinVoltsCalStatus = 1, MaxWFSCalStatus = 1");
            WriteView("M", Shorts(650, 12, 38, 90, 600, 1));
            Assert.Equal(1, Run(CommandIdentifier.SetManualCal, "M").recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.ClearAutoCalStatusFlags, "").recordsAffected);

            Assert.Equal(1, Run(CommandIdentifier.GetAutoCalValues, "V").recordsAffected);
            // The values come back as 12, 38, 90, 600 and then 650, so the first short written is
            // returned last.
            Assert.Equal(Shorts(12, 38, 90, 600, 650), ReadView("V"));
            Assert.Equal(1, Run(CommandIdentifier.GetAutoCalVariables, "A").recordsAffected);
            // MaxWFS reads 650 where 700 was seeded, and the 1s seeded into the two status flags
            // are gone after the clear. The closing 1 matches the last short of the manual record.
            Assert.Equal(Shorts(10, 40, 50, 650, 12, 38, 90, 600, 0, 0, 0, 0, 1), ReadView("A"));
        }

        // ---- B22 wire spool and wire used ----

        [Fact]
        public void B22_spool_info_date_and_wire_used_are_stored_and_read_back()
        {
            Sql("INSERT INTO WireSpoolData (BankNumber, SpoolID, SpoolWeight, InchesUsed, PoundsUsed, PoundsRemaining, NewSpoolDate, WireLowWarningLevelPounds) " +
                "VALUES (1, 5, 60, 0, 0, 60, '2026-01-01 00:00:00', 10)");
            // Seeds a WireUsed row keyed by bank 1 and combination 2, with both amounts zero.
            Sql("INSERT INTO WireUsed VALUES (1, 2, 0, 0)");

            // After this write the seeded row answers for spool 6, as the GetSpoolData request
            // below shows.
            WriteView("I", Shorts(6, 1, 44, 8, 44));
            Assert.Equal(1, Run(CommandIdentifier.SetWeldWireInfo, "I").recordsAffected);
            WriteView("D", Cat(Shorts(1, 3), Ints(1500), Shorts(41), Time(T0)));
            Assert.Equal(1, Run(CommandIdentifier.SetWeldWireDate, "D").recordsAffected);

            // The answer holds values from both writes: 6, 1, 44 and the trailing 8 from the info
            // record, and 1500, 3, 41 and the stamp from the date record.
            Assert.Equal(1, Run(CommandIdentifier.GetSpoolData, "S", Fields(1, 6)).recordsAffected);
            Assert.Equal(Cat(Shorts(6, 1, 44, 0), Ints(1500), Shorts(3, 41), Time(T0), Shorts(8)), ReadView("S"));
            // Asked by bank alone, the web form returns the same values in another order, with the
            // stamp last.
            Assert.Equal(1, Run(CommandIdentifier.GetWebSpoolData, "W", Fields(1)).recordsAffected);
            Assert.Equal(Cat(Shorts(6, 1, 44, 3, 41, 8), Time(T0)), ReadView("W"));

            WriteView("U", Ints(123456, 789));
            // The two amounts come from the view; bank and combination come from the fields.
            Assert.Equal(1, Run(CommandIdentifier.SetWireUsed, "U", Fields(1, 2)).recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.GetWireUsed, "R", Fields(1, 2)).recordsAffected);
            Assert.Equal(Ints(123456, 789), ReadView("R"));
        }

        [Theory]
        [InlineData(1, 5, 1)]
        [InlineData(1, 6, 0)]
        [InlineData(2, 5, 0)]
        public void B22_spool_data_is_stored_for_the_header_bank_and_the_record_spool(int headerBank, int spool, int stored)
        {
            Sql("INSERT INTO WireSpoolData (BankNumber, SpoolID) VALUES (1, 5)");
            WriteView("S", Cat(Shorts(spool, 1, 50, 0), Ints(2000), Shorts(4, 46), Time(T0), Shorts(9)));

            // A row is written only when the header bank and the record's spool id both match it;
            // otherwise the command reports 0.
            Assert.Equal(stored, Run(CommandIdentifier.SetSpoolData, "S", Fields(headerBank)).recordsAffected);
            // The count checks the new inches and stamp, so 1 means the row took the record's
            // values.
            Assert.Equal((long)stored, Sql("SELECT COUNT(*) FROM WireSpoolData WHERE InchesUsed = 2000 AND NewSpoolDate = '2026-12-14 10:20:30'"));
        }

        [Fact]
        public void B22_wire_used_for_a_bank_and_combo_without_a_row_changes_nothing()
        {
            Sql("INSERT INTO WireUsed VALUES (1, 2, 7, 7)");
            WriteView("U", Ints(1, 1));

            // No row matches bank 1 with combination 3, so neither the write nor the read finds a
            // row.
            Assert.Equal(0, Run(CommandIdentifier.SetWireUsed, "U", Fields(1, 3)).recordsAffected);
            Assert.Equal(0, Run(CommandIdentifier.GetWireUsed, "R", Fields(1, 3)).recordsAffected);
        }
    }
}
