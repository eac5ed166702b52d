using System;
using System.Linq;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;
using Xunit;

namespace Tests.SqlBridge
{
    /// <summary>
    /// B12 sequence states, read; B13 sequence states, write; B14 sequence-state and trigger
    /// enables; B15 custom programs and program details.
    /// </summary>
    public class B12_B15Tests : BridgeTest
    {
        const int Weld = 5;

        /// <summary>The 2 bytes after the identifier, then the given shorts.</summary>
        static byte[] Shorts(params short[] values)
        {
            byte[] f = new byte[2 + 2 * values.Length];
            Buffer.BlockCopy(values, 0, f, 2, 2 * values.Length);
            return f;
        }

        /// <summary>The 2 bytes after the identifier, then a 4-byte number.</summary>
        static byte[] Int32Field(int value)
        {
            byte[] f = new byte[6];
            BitConverter.GetBytes(value).CopyTo(f, 2);
            return f;
        }

        static byte[] Bytes(params short[] values)
        {
            byte[] b = new byte[2 * values.Length];
            Buffer.BlockCopy(values, 0, b, 0, b.Length);
            return b;
        }

        /// <summary>
        /// Seeds SequenceStateList row id: column k holds id * 100 + k, RampbyTime is true; returns
        /// the 68-byte record the readers write for it.
        /// </summary>
        byte[] SeedState(short id)
        {
            short[] v = Values(id);
            Sql("INSERT INTO SequenceStateList VALUES (" + string.Join(", ", v.Select((x, k) => k == 24 ? "1" : x.ToString())) + ")");
            return Record(id);
        }

        static short[] Values(short id)
        {
            return Enumerable.Range(0, 34).Select(k => (short)(k == 0 ? id : id * 100 + k)).ToArray();
        }

        static byte[] Record(short id)
        {
            byte[] record = Bytes(Values(id));
            record[48] = 1;
            record[49] = 0;
            return record;
        }

        /// <summary>Weld 5 points each state column at its own sequence state 11..18.</summary>
        void SeedWeld()
        {
            Sql("INSERT INTO WeldList (Weld_Number, PreflowID, StartPowerID, StartPowerRampID, Weld1ID, CraterRampID, CraterID, StopRetractID, PostflowID, WeldComboNum, WeldConfigID) " +
                "VALUES (5, 11, 12, 13, 14, 15, 16, 17, 18, 3, 1)");
            for (short id = 11; id <= 18; id++)
                SeedState(id);
        }

        short Column(string column, int id)
        {
            return Convert.ToInt16(Sql("SELECT " + column + " FROM SequenceStateList WHERE SequenceStateID = " + id));
        }

        // ---- B12 sequence states, read

        [Fact]
        public void B12_a_sequence_state_is_read_by_id()
        {
            byte[] expected = SeedState(7);

            ProcessResult r = Run(CommandIdentifier.GetSequenceState, "State", Shorts(7));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(expected, ReadView("State"));
        }

        [Theory]
        [InlineData(CommandIdentifier.GetPreflowSequenceState, 11)]
        [InlineData(CommandIdentifier.GetStartSequenceState, 12)]
        [InlineData(CommandIdentifier.GetStartRampSequenceState, 13)]
        [InlineData(CommandIdentifier.GetWeldSequenceState, 14)]
        [InlineData(CommandIdentifier.GetWeldSequenceStateA, 14)]
        [InlineData(CommandIdentifier.GetWeldSequenceStateB, 14)]
        [InlineData(CommandIdentifier.GetCraterRampSequenceState, 15)]
        [InlineData(CommandIdentifier.GetCraterSequenceState, 16)]
        [InlineData(CommandIdentifier.GetRetractSequenceState, 17)]
        [InlineData(CommandIdentifier.GetPostflowSequenceState, 18)]
        public void B12_each_step_of_a_weld_reads_the_state_its_column_names(CommandIdentifier id, short state)
        {
            SeedWeld();

            // The weld number is 4 bytes and the name follows it at byte 8.
            ProcessResult r = Run(id, "Step", Int32Field(Weld));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(Record(state), ReadView("Step"));
        }

        [Theory]
        [InlineData(CommandIdentifier.GetSequenceState)]
        [InlineData(CommandIdentifier.GetPreflowSequenceState)]
        [InlineData(CommandIdentifier.GetStartSequenceState)]
        [InlineData(CommandIdentifier.GetStartRampSequenceState)]
        [InlineData(CommandIdentifier.GetWeldSequenceState)]
        [InlineData(CommandIdentifier.GetWeldSequenceStateA)]
        [InlineData(CommandIdentifier.GetWeldSequenceStateB)]
        [InlineData(CommandIdentifier.GetCraterRampSequenceState)]
        [InlineData(CommandIdentifier.GetCraterSequenceState)]
        [InlineData(CommandIdentifier.GetRetractSequenceState)]
        [InlineData(CommandIdentifier.GetPostflowSequenceState)]
        public void B12_a_weld_without_that_state_counts_and_writes_nothing(CommandIdentifier id)
        {
            Assert.Equal(0, Run(id, "None", Int32Field(Weld)).recordsAffected);
            Assert.Empty(ReadView("None"));
        }

        // ---- B13 sequence states, write

        [Fact]
        public void B13_a_sequence_state_written_whole_reads_back_the_same()
        {
            SeedState(7);
            byte[] record = Record(9);
            record[0] = 7;
            WriteView("Whole", record);

            ProcessResult r = Run(CommandIdentifier.SetSequenceState, "Whole", Shorts(7));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(7, r.newId);
            Run(CommandIdentifier.GetSequenceState, "Back", Shorts(7));
            Assert.Equal(record, ReadView("Back"));
        }

        [Theory]
        [InlineData(CommandIdentifier.SetPreflow)]
        [InlineData(CommandIdentifier.SetStartRamp)]
        [InlineData(CommandIdentifier.SetCraterRamp)]
        [InlineData(CommandIdentifier.SetPostflow)]
        public void B13_a_ramp_or_flow_record_sets_the_timeout_and_the_four_enables_only(CommandIdentifier id)
        {
            SeedState(7);
            WriteView("Ramp", Bytes(7, 250, 1, 0, 1, 0));

            ProcessResult r = Run(id, "Ramp", Shorts(7));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(7, r.newId);
            Assert.Equal(new short[] { 1, 0, 1, 0, 250, 706 },
                new[] { "SmartEnable", "TBDEnable", "SimpleEnable", "ManualEnable", "Timeout", "Volts" }.Select(c => Column(c, 7)));
        }

        [Theory]
        [InlineData(CommandIdentifier.SetCrater, 52, 2, 10, 46)]
        [InlineData(CommandIdentifier.SetStart, 68, 4, 12, 58)]
        [InlineData(CommandIdentifier.SetWeld, 44, -1, 2, 38)]
        public void B13_a_power_state_record_sets_the_commands_their_limits_and_timeouts(CommandIdentifier id, int length, int enablesAt, int voltsAt, int timeoutAt)
        {
            SeedState(7);
            byte[] record = new byte[length];
            record[0] = 7;
            if (enablesAt > 0)
                record[enablesAt] = 1;
            BitConverter.GetBytes((short)321).CopyTo(record, voltsAt);
            BitConverter.GetBytes((short)55).CopyTo(record, timeoutAt);
            WriteView("Power", record);

            ProcessResult r = Run(id, "Power", Shorts(7));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(321, Column("Volts", 7));
            Assert.Equal(55, Column("Timeout", 7));
            Assert.Equal(0, Column("VoltsMin", 7));
            Assert.Equal(enablesAt > 0 ? 1 : 702, Column("SmartEnable", 7));
            Assert.Equal(725, Column("RampUp", 7));
        }

        [Fact]
        public void B13_a_retract_record_sets_wfs_and_timeout()
        {
            SeedState(7);
            WriteView("Retract", Bytes(7, 66, 77));

            Assert.Equal(1, Run(CommandIdentifier.SetRetract, "Retract", Shorts(7)).recordsAffected);
            Assert.Equal(66, Column("WFS", 7));
            Assert.Equal(77, Column("Timeout", 7));
        }

        [Fact]
        public void B13_a_record_for_a_missing_state_changes_no_row()
        {
            SeedState(7);
            WriteView("Missing", Bytes(8, 250, 1, 1, 1, 1));

            ProcessResult r = Run(CommandIdentifier.SetPostflow, "Missing", Shorts(8));

            Assert.Equal(0, r.recordsAffected);
            Assert.Equal(8, r.newId);
            Assert.Equal(702, Column("SmartEnable", 7));
        }

        [Fact]
        public void B13_the_default_sequencer_resets_the_states_of_one_root()
        {
            foreach (short id in new short[] { 103, 106, 107, 108, 115, 116, 117, 118, 203 })
                SeedState(id);

            ProcessResult r = Run(CommandIdentifier.SetDefaultSequencer, "", Shorts(100, 150, 220));

            Assert.Equal(8, r.recordsAffected);
            Assert.Equal(0, Column("SmartEnable", 103));
            Assert.Equal(20, Column("Timeout", 118));
            Assert.Equal(210, Column("Volts", 106));
            Assert.Equal(220, Column("Volts", 108));
            Assert.Equal(150, Column("WFS", 116));
            Assert.Equal(50, Column("WFS", 117));
            Assert.Equal(20302, Column("SmartEnable", 203));
            Assert.Equal(0, Run(CommandIdentifier.SetDefaultSequencer, "", Shorts(0, 150, 220)).recordsAffected);
        }

        [Fact]
        public void B13_the_default_total_sequencer_resets_states_by_kind()
        {
            SeedState(1);
            SeedState(2);
            Sql("UPDATE SequenceStateList SET SequenceState = 8 WHERE SequenceStateID = 1");
            Sql("UPDATE SequenceStateList SET SequenceState = 17 WHERE SequenceStateID = 2");

            ProcessResult r = Run(CommandIdentifier.SetDefaultTotalSequencer, "", Shorts(140));

            Assert.Equal(2, r.recordsAffected);
            Assert.Equal(140, Column("WFS", 1));
            Assert.Equal(12830, Column("Inductance", 1));
            Assert.Equal(0, Column("WFS", 2));
        }

        // ---- B14 sequence-state and trigger enables

        [Theory]
        [InlineData(CommandIdentifier.GetPreflowEnables, 11)]
        [InlineData(CommandIdentifier.GetStartEnables, 12)]
        [InlineData(CommandIdentifier.GetStartRampEnables, 13)]
        [InlineData(CommandIdentifier.GetCraterRampEnables, 15)]
        [InlineData(CommandIdentifier.GetCraterEnables, 16)]
        [InlineData(CommandIdentifier.GetRetractEnables, 17)]
        [InlineData(CommandIdentifier.GetPostflowEnables, 18)]
        public void B14_each_step_of_a_weld_reads_the_enables_of_its_state(CommandIdentifier id, short state)
        {
            SeedWeld();

            Assert.Equal(1, Run(id, "Enables", Int32Field(Weld)).recordsAffected);
            Assert.Equal(Bytes(Values(state).Take(6).Where((v, k) => k != 1).ToArray()), ReadView("Enables"));
            Assert.Equal(0, Run(id, "NoWeld", Int32Field(Weld + 1)).recordsAffected);
        }

        [Fact]
        public void B14_sequence_enables_and_trigger_configuration_are_set()
        {
            SeedWeld();
            WriteView("Seq", Bytes(12, 0, 1, 0, 1));
            WriteView("Trigger", Bytes(4, Weld));

            Assert.Equal(1, Run(CommandIdentifier.SetSeqEnables, "Seq", Shorts(12)).recordsAffected);
            ProcessResult r = Run(CommandIdentifier.SetTriggerEnables, "Trigger", Shorts(Weld));

            Assert.Equal(1, r.recordsAffected);
            Assert.Equal(Weld, r.newId);
            Assert.Equal(4, Convert.ToInt32(Sql("SELECT WeldConfigID FROM WeldList WHERE Weld_Number = 5")));
            Run(CommandIdentifier.GetStartEnables, "Start", Int32Field(Weld));
            Assert.Equal(Bytes(12, 0, 1, 0, 1), ReadView("Start"));
        }

        [Fact]
        public void B14_a_trigger_configuration_for_a_missing_weld_changes_no_row()
        {
            SeedWeld();
            WriteView("Trigger", Bytes(4, 9));

            Assert.Equal(0, Run(CommandIdentifier.SetTriggerEnables, "Trigger", Shorts(9)).recordsAffected);
            Assert.Equal(1, Convert.ToInt32(Sql("SELECT WeldConfigID FROM WeldList WHERE Weld_Number = 5")));
        }

        // ---- B15 custom programs and program details

        /// <summary>
        /// Custom program 7001 (visible) and standard combination 40, banked as combos 3 and 4;
        /// weld 5 runs combo 3, weld 6 combo 4.
        /// </summary>
        void SeedPrograms()
        {
            Sql("INSERT INTO Combinations (ComboID, Visible, ShortDescription, Author, LongDescription, [Date], GasID, ProcessNameID, WireAlloyID, WireSizeID, WireTypeID) VALUES " +
                "(7001, 1, 'MYPROG', 'ann', 'thin wall', '2024-03-05 14:07:09', 1, 2, 3, 4, 5), (40, 1, 'STD', NULL, NULL, NULL, 1, 2, 3, 4, 5)");
            Sql("INSERT INTO BankCombos (ComboNumber, CombinationID) VALUES (3, 7001), (4, 40)");
            Sql("INSERT INTO WeldList (Weld_Number, WeldComboNum, WeldTAG, WeldDescription) VALUES (5, 3, 'W5', 'root pass'), (6, 4, 'W6', NULL)");
            Sql("INSERT INTO GasType ([Gas ID], [Gas Description]) VALUES (1, 'Argon')");
            Sql("INSERT INTO ProcessName ([Name ID], [Long Name]) VALUES (2, 'Pulse')");
            Sql("INSERT INTO WireAlloy (WireAlloyID, WireAlloyDesc) VALUES (3, '5356')");
            Sql("INSERT INTO WireSize ([Wire Size ID], [Size name]) VALUES (4, '1.2mm')");
            Sql("INSERT INTO WireType (WireTypeID, [Metal Name]) VALUES (5, 'Aluminium')");
        }

        static string Ascii(byte[] b, int at, int count)
        {
            return Encoding.ASCII.GetString(b, at, count).TrimEnd('\0');
        }

        static string Utf16(byte[] b, int at, int count)
        {
            return Encoding.Unicode.GetString(b, at, count).TrimEnd('\0');
        }

        [Fact]
        public void B15_custom_text_is_set_listed_read_and_deleted()
        {
            SeedPrograms();
            byte[] text = new byte[152];
            Encoding.ASCII.GetBytes("NEWNAME").CopyTo(text, 0);
            new OpenNETCF.Win32.SystemTime(new DateTime(2025, 6, 7, 8, 9, 10)).ToByteArray().CopyTo(text, 20);
            Encoding.ASCII.GetBytes("bob").CopyTo(text, 36);
            Encoding.Unicode.GetBytes("long text").CopyTo(text, 68);
            WriteView("Text", text);

            Assert.Equal(1, Run(CommandIdentifier.SetCustomText, "Text", Shorts(40)).recordsAffected);
            Assert.Equal("2025-06-07 08:09:10", Sql("SELECT [Date] FROM Combinations WHERE ComboID = 40"));
            Assert.Equal(1, Run(CommandIdentifier.GetCustomText, "Read", Shorts(40)).recordsAffected);
            Assert.Equal(text, ReadView("Read"));
            Assert.Equal(1, Run(CommandIdentifier.GetCustomName, "Name", Shorts(40)).recordsAffected);
            Assert.Equal("NEWNAME", Ascii(ReadView("Name"), 0, 20));

            Assert.Equal(1, Run(CommandIdentifier.GetAllCustomPrograms, "All", Int32Field(1)).recordsAffected);
            byte[] all = ReadView("All");
            Assert.Equal(272, all.Length);
            Assert.Equal(7001, BitConverter.ToInt16(all, 0));
            Assert.Equal("MYPROG", Ascii(all, 20, 20));
            Assert.Equal("thin wall", Utf16(all, 72, 200));

            Assert.Equal(1, Run(CommandIdentifier.DeleteCustomText, "Text", Shorts(7001)).recordsAffected);
            Assert.Equal(0, Run(CommandIdentifier.GetAllCustomPrograms, "All", Int32Field(1)).recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.GetAllCustomPrograms, "Hidden", Int32Field(0)).recordsAffected);
            // A cleared name is still written, but not counted.
            Assert.Equal(0, Run(CommandIdentifier.GetCustomName, "Gone", Shorts(7001)).recordsAffected);
            Assert.Equal(new byte[20], ReadView("Gone"));
        }

        [Fact]
        public void B15_a_weld_gets_its_own_name_and_its_program_detail()
        {
            SeedPrograms();
            byte[] nameDesc = new byte[64];
            BitConverter.GetBytes((short)Weld).CopyTo(nameDesc, 0);
            Encoding.ASCII.GetBytes("TAG5").CopyTo(nameDesc, 2);
            Encoding.ASCII.GetBytes("cap pass").CopyTo(nameDesc, 14);
            WriteView("NameDesc", nameDesc);

            ProcessResult set = Run(CommandIdentifier.SetCustomNameDesc, "NameDesc", Shorts(Weld));

            Assert.Equal(1, set.recordsAffected);
            Assert.Equal(Weld, set.newId);
            Assert.Equal("TAG5", Sql("SELECT WeldTAG FROM WeldList WHERE Weld_Number = 5"));
            Assert.Equal(1, Run(CommandIdentifier.GetProgramDetail, "Detail", Int32Field(Weld)).recordsAffected);
            byte[] d = ReadView("Detail");
            Assert.Equal(478, d.Length);
            Assert.Equal(new[] { "ann", "Argon", "1.2mm", "5356", "Aluminium", "Pulse" },
                new[] { Ascii(d, 0, 32), Ascii(d, 32, 36), Ascii(d, 68, 20), Ascii(d, 88, 20), Ascii(d, 108, 20), Ascii(d, 128, 32) });
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), new OpenNETCF.Win32.SystemTime(d, 160).ToDateTime());
            Assert.Equal(new[] { "MYPROG", "thin wall", "TAG5", "cap pass" },
                new[] { Ascii(d, 176, 20), Utf16(d, 196, 200), Ascii(d, 408, 20), Ascii(d, 428, 50) });
        }

        [Theory]
        [InlineData(5, 1, "MYPROG")]
        [InlineData(6, 0, "")]
        public void B15_only_a_custom_program_has_a_short_name_for_its_weld(int weld, int records, string name)
        {
            SeedPrograms();

            Assert.Equal(records, Run(CommandIdentifier.GetCustomProgramShortName, "Short", Int32Field(weld)).recordsAffected);
            Assert.Equal(name, Ascii(ReadView("Short"), 0, records * 20));
        }

        [Fact]
        public void B15_deleting_a_custom_program_clears_and_hides_it()
        {
            SeedPrograms();
            byte[] fields = new byte[6];
            BitConverter.GetBytes((ushort)7001).CopyTo(fields, 2);

            Assert.Equal(1, Run(CommandIdentifier.SetDeleteCustomProgram, "", fields).recordsAffected);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM Combinations WHERE ComboID = 7001 AND (Visible <> 0 OR ShortDescription IS NOT NULL OR Author IS NOT NULL)"));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM Combinations WHERE ComboID = 7001"));
        }
    }
}
