/*
 * Exercises the bridge commands for regions, robot makers, web page authentication, WiFi security,
 * monitoring-module settings, machine identity, software lists, profile pulse and P-codes, each
 * test starting from the fresh database the BridgeTest constructor opens. A test seeds tables with
 * Sql, writes an input record into a named view with WriteView, and runs a command built from an
 * identifier, that view name and optional message fields. It then checks the records-affected
 * count, the bytes of an output view or the database itself. The static helpers build the
 * fixed-layout byte records the commands read and write.
 */
using System;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.SqlBridge.DataObjects.Commands;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.Win32;
using Xunit;

namespace Tests.SqlBridge
{
    /// <summary>
    /// B23 region, language, robot maker; B24 web page authentication; B25 WiFi security; B26
    /// monitoring-module settings; B27 machine identity; B28 software list; B29 profile pulse; B30
    /// P-codes.
    /// </summary>
    public class B23_B30Tests : BridgeTest
    {
        /// <summary>Message fields: the two bytes before offset 4, then 16-bit values.</summary>
        static byte[] Shorts(params short[] values)
        {
            // The two leading zero bytes fill message offsets 2–3, because BuildMessage puts the
            // identifier at 0–1. Each value then takes two bytes in BitConverter's order, so
            // Shorts(7, 40) is {0,0,7,0,40,0} on the little-endian hosts the expected arrays
            // assume.
            byte[] f = new byte[2 + 2 * values.Length];
            for (int i = 0; i < values.Length; i++)
                BitConverter.GetBytes(values[i]).CopyTo(f, 2 + 2 * i);
            return f;
        }

        static byte[] Int32Field(int value)
        {
            // Same two-byte lead as Shorts, then one 32-bit value: Int32Field(1234) gives
            // {0,0,0xD2,0x04,0,0}.
            byte[] f = new byte[6];
            BitConverter.GetBytes(value).CopyTo(f, 2);
            return f;
        }

        /// <summary>Text zero-padded to a fixed-size field.</summary>
        static byte[] Text(Encoding encoding, string text, int size)
        {
            // Trailing bytes stay zero, so Text(UTF8, "Europe", 20) is 6 text bytes and 14 zeros;
            // text that encodes longer than size makes CopyTo throw.
            byte[] field = new byte[size];
            encoding.GetBytes(text).CopyTo(field, 0);
            return field;
        }

        static byte[] Join(params byte[][] parts)
        {
            // The first pass sizes the result; the loop below reuses length as the write offset
            // for each part.
            int length = 0;
            foreach (byte[] p in parts)
                length += p.Length;
            byte[] all = new byte[length];
            length = 0;
            foreach (byte[] p in parts)
            {
                p.CopyTo(all, length);
                length += p.Length;
            }
            return all;
        }

        static byte[] Hex(string hex)
        {
            // Needs an even count of hex digits, or Convert.FromHexString throws a
            // FormatException.
            return Convert.FromHexString(hex);
        }

        [Fact]
        public void B23_the_chosen_region_gives_its_id_and_language()
        {
            // Two regions are seeded, and only the second is selected to begin with.
            Sql("INSERT INTO RegionConfig (RegionID, Region, MetricEnable, CEProgramEnable, ScalingEnable, Language, Selected) " +
                "VALUES (1, 'Europe', 1, 0, 0, 3, 0), (2, 'North America', 0, 1, 1, 2, 1)");
            // The view is written again before the second Set command, so each command starts from
            // a freshly written record.
            WriteView("Region", new byte[] { 1, 0 });
            Assert.Equal(1, Run(CommandIdentifier.SetRegion, "Region", Shorts(1)).recordsAffected);
            WriteView("Region", new byte[] { 1, 0 });
            Assert.Equal(1, Run(CommandIdentifier.SetRegionSet, "Region", Shorts(1)).recordsAffected);

            // Region 1 is reported as selected after the two commands, although region 2 was the
            // seeded selection.
            Assert.Equal(1, Run(CommandIdentifier.GetRegionSelected, "Selected").recordsAffected);
            Assert.Equal(new byte[] { 1, 0 }, ReadView("Selected"));
            Assert.Equal(1, Run(CommandIdentifier.GetLanguageSelected, "Language").recordsAffected);
            // 3 is the Language value seeded on the Europe row, so the language follows the
            // selected region.
            Assert.Equal(new byte[] { 3, 0 }, ReadView("Language"));
            Assert.Equal(2, Run(CommandIdentifier.GetRegionAll, "All").recordsAffected);
            // The output is two 30-byte records, one per row in RegionID order: ten bytes of
            // fields, then the name zero-padded to 20 UTF-8 bytes.
            Assert.Equal(Join(Hex("01000000000003000100"), Text(Encoding.UTF8, "Europe", 20),
                Hex("00000100010002000000"), Text(Encoding.UTF8, "North America", 20)), ReadView("All"));
        }

        [Theory]
        [InlineData(CommandIdentifier.GetRegionSelected)]
        [InlineData(CommandIdentifier.GetLanguageSelected)]
        public void B23_with_no_region_selected_the_answer_is_0(CommandIdentifier id)
        {
            Sql("INSERT INTO RegionConfig (RegionID, Language, Selected) VALUES (4, 5, 0)");

            // Region 4 exists but is not selected; the command still reports one record and writes
            // two zero bytes instead of region 4's values.
            Assert.Equal(1, Run(id, "Answer").recordsAffected);
            Assert.Equal(new byte[2], ReadView("Answer"));
        }

        [Theory]
        [InlineData("RobotMfg", "MfgID", CommandIdentifier.SetRobotMfg, CommandIdentifier.SetRobotMfgSet, CommandIdentifier.GetRobotMfgAll, 24)]
        [InlineData("WiFiAuthentication", "[Index]", CommandIdentifier.SetAuthentication, CommandIdentifier.SetAuthenticationSet, CommandIdentifier.GetWiFiAuthentication, 24)]
        public void B23_B25_choosing_an_entry_clears_the_others_and_selects_it(string table, string key,
            CommandIdentifier clear, CommandIdentifier choose, CommandIdentifier list, int size)
        {
            // Rows 1 and 3 start selected, so the clear command should affect both of them and the
            // choose command one row.
            Sql("INSERT INTO " + table + " (" + key + ", Selected) VALUES (1, 1), (2, 0), (3, 1)");
            WriteView("Choice", new byte[] { 1, 0 });
            Assert.Equal(2, Run(clear, "Choice", Shorts(2)).recordsAffected);
            WriteView("Choice", new byte[] { 1, 0 });
            Assert.Equal(1, Run(choose, "Choice", Shorts(2)).recordsAffected);

            // Each list record is size bytes. It starts with the 16-bit key and then the 16-bit
            // Selected flag: for i = 1 these are read at offsets 24 and 26.
            Assert.Equal(3, Run(list, "List").recordsAffected);
            byte[] view = ReadView("List");
            Assert.Equal(3 * size, view.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i + 1, BitConverter.ToInt16(view, i * size));
                // Only key 2, the chosen entry, is left selected.
                Assert.Equal(i == 1 ? 1 : 0, BitConverter.ToInt16(view, i * size + 2));
            }
        }

        [Fact]
        public void B24_the_pin_and_flags_are_stored_and_the_pins_hash_returned()
        {
            // Maps PIN codes to hashes for the hash commands below.
            Sql("INSERT INTO AuthenticationLookup (PinCode, Hash) VALUES (4321, 'h4321'), (1234, 'h1234')");
            byte[] settings = Hex("01000100" + "34333231" + "0000");
            WriteView("Auth", settings);
            Assert.Equal(1, Run(CommandIdentifier.SetWebpageAuthentication, "Auth").recordsAffected);

            Assert.Equal(1, Run(CommandIdentifier.GetWebpageAuthentication, "Settings").recordsAffected);
            // The settings record reads back byte for byte as written.
            Assert.Equal(settings, ReadView("Settings"));
            Assert.Equal(1, Run(CommandIdentifier.GetPasswordEnables, "Enables").recordsAffected);
            // The enables view is the first four bytes of the stored settings record.
            Assert.Equal(Hex("01000100"), ReadView("Enables"));
            Assert.Equal(1, Run(CommandIdentifier.GetWebpageHash, "Hash").recordsAffected);
            // The stored hash 'h4321' comes back as 'h432', so the hash view holds only four
            // bytes.
            Assert.Equal("h432", Encoding.ASCII.GetString(ReadView("Hash")));
            // Here the PIN comes in the message fields as a 32-bit value and selects the 1234 row,
            // again cut to four characters.
            Assert.Equal(1, Run(CommandIdentifier.GetWebpageHashLogin, "Login", Int32Field(1234)).recordsAffected);
            Assert.Equal("h123", Encoding.ASCII.GetString(ReadView("Login")));

            WriteView("PassFail", new byte[] { 1, 0 });
            Assert.Equal(1, Run(CommandIdentifier.SetPasswordPassFail, "PassFail").recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.GetPasswordPassFail, "Status").recordsAffected);
            Assert.Equal(new byte[] { 1, 0 }, ReadView("Status"));
        }

        [Fact]
        public void B24_a_short_pin_is_stored_without_its_padding()
        {
            // Four bytes of flags, then the PIN "12" zero-padded to six bytes.
            WriteView("Auth", Join(Hex("00000000"), Text(Encoding.ASCII, "12", 6)));

            Assert.Equal(1, Run(CommandIdentifier.SetWebpageAuthentication, "Auth").recordsAffected);
            // The column holds only "12": the zero padding is dropped before storing.
            Assert.Equal("12", Sql("SELECT PinNumber FROM WebPageAuthentication"));
        }

        [Fact]
        public void B25_the_chosen_encryption_is_the_only_one_selected()
        {
            // Index 0 starts as the selected encryption.
            Sql("INSERT INTO WiFiEncryption ([Index], Selected, Type) VALUES (0, 1, 'None'), (1, 0, 'WPA2')");
            WriteView("Choice", new byte[] { 1, 0 });
            Assert.Equal(1, Run(CommandIdentifier.SetEncryption, "Choice", Shorts(1)).recordsAffected);
            WriteView("Choice", new byte[] { 1, 0 });
            Assert.Equal(1, Run(CommandIdentifier.SetEncryptionSet, "Choice", Shorts(1)).recordsAffected);

            Assert.Equal(2, Run(CommandIdentifier.GetWiFiEncryption, "List").recordsAffected);
            // Four bytes of fields per row, then the type zero-padded to 10 UTF-8 bytes; compared
            // with the seed, the selection has moved from index 0 to index 1.
            Assert.Equal(Join(Hex("00000000"), Text(Encoding.UTF8, "None", 10),
                Hex("01000100"), Text(Encoding.UTF8, "WPA2", 10)), ReadView("List"));
        }

        [Fact]
        public void B26_a_setting_is_stored_by_its_index_and_read_back()
        {
            Sql("INSERT INTO InsightCoreSettings ([Index], [Key], Value) VALUES (5, 'Url', 'old'), (6, 'Port', '80')");
            // 2-byte index, then the value as UTF-16 zero-padded to 402 bytes.
            byte[] record = Join(new byte[] { 5, 0 }, Text(Encoding.Unicode, "https://example.test", 402));
            WriteView("Info", record);

            ProcessResult set = Run(CommandIdentifier.SetInsightCoreInfo, "Info", Shorts(5));

            Assert.Equal(1, set.recordsAffected);
            // newId reports the index from the message fields rather than a generated key.
            Assert.Equal(5, set.newId);
            Assert.Equal("https://example.test", Sql("SELECT Value FROM InsightCoreSettings WHERE [Index] = 5"));
            // The other setting is untouched, so the update is keyed on the index.
            Assert.Equal("80", Sql("SELECT Value FROM InsightCoreSettings WHERE [Index] = 6"));
            Assert.Equal(1, Run(CommandIdentifier.GetInsightCoreInfo, "Value", Int32Field(5)).recordsAffected);
            // The reply keeps the record layout but has two zero bytes where the index was
            // written.
            Assert.Equal(Join(new byte[2], Text(Encoding.Unicode, "https://example.test", 402)), ReadView("Value"));

            // Stored by its key: the view name follows the message's header, whatever its identifier.
            WriteView("Pair", new InsightCoreSettings { Index = 6, Key = "Port", Value = "8080" }.Serialize());
            Assert.Equal(1, new SetInsightCoreSettings(BuildMessage(CommandIdentifier.SetInsightCoreInfo, "Pair")).Process().recordsAffected);
            // The serialized entity's Index 6 picks the row, so Port becomes 8080.
            Assert.Equal("8080", Sql("SELECT Value FROM InsightCoreSettings WHERE [Index] = 6"));
        }

        [Fact]
        public void B27_welder_identity_and_service_date_are_stored_and_read_back()
        {
            // 22-byte asset number and 42-byte location, both ASCII and zero-padded: a 64-byte
            // record.
            byte[] record = Join(Text(Encoding.ASCII, "A-100", 22), Text(Encoding.ASCII, "Bay 3", 42));
            WriteView("Welder", record);
            Assert.Equal(1, Run(CommandIdentifier.SetWelderInfo, "Welder").recordsAffected);
            // SQLite's || joins both columns, so one scalar checks them together.
            Assert.Equal("A-100|Bay 3", Sql("SELECT AssetNumber || '|' || PhysicalLocation FROM WelderInfo"));
            Assert.Equal(1, Run(CommandIdentifier.GetWelderInformation, "Info").recordsAffected);
            // The read-back record equals the written one, padding included.
            Assert.Equal(record, ReadView("Info"));

            WriteView("Date", new SystemTime(new DateTime(2026, 3, 4, 5, 6, 7)).ToByteArray());
            Assert.Equal(1, Run(CommandIdentifier.SetServiceDate, "Date").recordsAffected);
            // The SystemTime record is stored as text in the form yyyy-MM-dd HH:mm:ss.
            Assert.Equal("2026-03-04 05:06:07", Sql("SELECT ServiceDate FROM WelderInfo"));
        }

        [Theory]
        [InlineData(CommandIdentifier.SetAimSettingsInfo, CommandIdentifier.GetAimSettingsInfo,
            "0100A8C000FFFFFF0101A8C0" + "010002000300040005000600" + "0100")]
        [InlineData(CommandIdentifier.SetI2CInformation, CommandIdentifier.GetI2CInformation,
            "C20103000000" + "55313233343536373839" + "00000000000000000000" + "42393837363534333231" + "00000000000000000000")]
        public void B27_hardware_settings_written_are_read_back_byte_for_byte(CommandIdentifier set, CommandIdentifier get, string record)
        {
            // Each record is written and read back unchanged, whatever its fields hold.
            WriteView("Settings", Hex(record));
            Assert.Equal(1, Run(set, "Settings").recordsAffected);

            Assert.Equal(1, Run(get, "Read").recordsAffected);
            Assert.Equal(Hex(record), ReadView("Read"));
        }

        [Fact]
        public void B28_the_software_list_is_cleared_refilled_and_listed()
        {
            // This old row must be gone after the clear; the expected list below holds only the
            // new package.
            Sql("INSERT INTO SoftwareVersions ([Name], [Part Number], [Revision Letter]) VALUES ('Old', 1, 'A')");
            // The command takes no view, hence the empty name.
            Assert.Equal(1, Run(CommandIdentifier.ClearSoftwareList, "").recordsAffected);
            // 4-byte part number, 2-byte UTF-16 revision letter and 94-byte UTF-16 name: 100 bytes
            // in all.
            WriteView("Package", Join(BitConverter.GetBytes(251234), Text(Encoding.Unicode, "C", 2),
                Text(Encoding.Unicode, "Main firmware", 94)));
            Assert.Equal(1, Run(CommandIdentifier.SetSoftwareList, "Package").recordsAffected);

            Assert.Equal(1, Run(CommandIdentifier.GetSoftwareList, "List").recordsAffected);
            // The list changes encoding and widths: the name in 82 ASCII bytes, then the revision
            // in 10.
            Assert.Equal(Join(Text(Encoding.ASCII, "Main firmware", 82), Text(Encoding.ASCII, "C", 10)), ReadView("List"));
            Assert.Equal(1, Run(CommandIdentifier.GetSoftwarePartNumber, "Parts").recordsAffected);
            Assert.Equal(BitConverter.GetBytes(251234), ReadView("Parts"));
        }

        [Fact]
        public void B29_a_combos_profile_pulse_is_updated_and_read_back()
        {
            Sql("INSERT INTO ProfilePulseSettings (ComboNumber, ProfilePulseEnable) VALUES (1, 0), (2, 0)");
            // Shorts(…) with 11 values is 24 bytes; dropping the two lead bytes leaves the 22-byte
            // record, whose first value is combo 2.
            byte[] record = Shorts(2, 1, 50, 60, 5, 700, 80, 9, 100, 20, 1).AsSpan(2).ToArray();
            WriteView("Pulse", record);
            Assert.Equal(1, Run(CommandIdentifier.SetProfilePulse, "Pulse", Shorts(2)).recordsAffected);

            Assert.Equal(1, Run(CommandIdentifier.GetProfilePulse, "One", Shorts(2)).recordsAffected);
            Assert.Equal(record, ReadView("One"));
            Assert.Equal(2, Run(CommandIdentifier.GetProfilePulseAll, "All").recordsAffected);
            // 44 bytes is two 22-byte records, one per seeded combo.
            Assert.Equal(44, ReadView("All").Length);
        }

        [Fact]
        public void B30_a_pcode_is_inserted_then_updated_and_read_back()
        {
            // Fields are P-code 7 and value 40. No view is used; the first call inserts the row
            // and the second changes it.
            Assert.Equal(1, Run(CommandIdentifier.SetPCode, "", Shorts(7, 40)).recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.SetPCode, "", Shorts(7, 41)).recordsAffected);
            // ExecuteScalar returns SQLite's COUNT as a long, hence 1L; one row means the second
            // call updated rather than inserted.
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM PCodes"));

            Assert.Equal(1, Run(CommandIdentifier.GetPCode, "PCode", Shorts(7)).recordsAffected);
            // The value from the latest call, 41, is returned.
            Assert.Equal(new byte[] { 41, 0 }, ReadView("PCode"));
        }

        /// <summary>
        /// Each field string asks for key 9, in the layout Shorts or Int32Field would build.
        /// </summary>
        [Theory]
        [InlineData(CommandIdentifier.GetPCode, "00000900")]
        [InlineData(CommandIdentifier.GetProfilePulse, "00000900")]
        [InlineData(CommandIdentifier.GetInsightCoreInfo, "000009000000")]
        public void B26_B29_B30_a_key_with_no_row_writes_nothing(CommandIdentifier id, string fields)
        {
            // Every table gets a row under key 1, so a miss is caused by the key and not by an
            // empty table.
            Sql("INSERT INTO PCodes (PCode, Value) VALUES (1, 1)");
            Sql("INSERT INTO ProfilePulseSettings (ComboNumber) VALUES (1)");
            Sql("INSERT INTO InsightCoreSettings ([Index], Value) VALUES (1, 'x')");

            Assert.Equal(0, Run(id, "None", Hex(fields)).recordsAffected);
            // The view file exists but holds no bytes; ReadAllBytes would throw if it were
            // missing.
            Assert.Empty(ReadView("None"));
        }
    }
}
