using System;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.SqlBridge.DataObjects.Commands;
using OpenNETCF.WindowsCE.Messaging;
using Xunit;

namespace Tests.SqlBridge
{
    /// <summary>B01 database session and views; B02 lookup tables and enabled processes.</summary>
    public class B01_B02Tests : BridgeTest
    {
        static byte[] Int32Field(int value)
        {
            byte[] f = new byte[6];
            BitConverter.GetBytes(value).CopyTo(f, 2);
            return f;
        }

        [Fact]
        public void B01_session_opens_releases_views_and_closes()
        {
            int view = Run(CommandIdentifier.GetWireType, "Types").viewNumber;
            byte[] number = new byte[6];
            BitConverter.GetBytes(view).CopyTo(number, 2);

            Assert.Equal(1, Run(CommandIdentifier.ReleaseView, "", number).recordsAffected);
            Assert.Equal(0, Run(CommandIdentifier.ReleaseView, "", number).recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.CloseDatabase, "").recordsAffected);
            Assert.Null(DataStore.Connection);
        }

        [Fact]
        public void B01_a_missing_database_file_or_one_that_is_no_database_answers_0()
        {
            Assert.Equal(0, Run(CommandIdentifier.OpenDatabase, DatabaseFile + ".missing").recordsAffected);

            string notes = DatabaseFile + ".txt";
            System.IO.File.WriteAllText(notes, "welder notes, not a database\n");
            Assert.Equal(0, Run(CommandIdentifier.OpenDatabase, notes).recordsAffected);
            Assert.Equal(1, Run(CommandIdentifier.OpenDatabase, DatabaseFile).recordsAffected);
            Sql("INSERT INTO WireType (WireTypeID, [Metal TAG]) VALUES (1, 'STEEL')");
            Assert.Equal(1, Run(CommandIdentifier.GetWireType, "Types").recordsAffected);
        }

        [Fact]
        public void B02_lookup_tables_are_written_to_the_view_in_id_order()
        {
            Sql("INSERT INTO WireType (WireTypeID, [Metal TAG]) VALUES (2, 'AL'), (1, 'STEEL')");
            Sql("INSERT INTO GasType ([Gas ID], [Gas Tag]) VALUES (3, 'C25')");
            Sql("INSERT INTO ProcessName ([Name ID], [Process TAG], [Long Name], ProcessEnabled) VALUES (4, 'MIG', 'Pulsed MIG', 1)");

            Assert.Equal(2, Run(CommandIdentifier.GetWireType, "Types").recordsAffected);
            Assert.Equal(Convert.FromHexString("015354454500" + "02414C000000"), ReadView("Types"));
            Assert.Equal(1, Run(CommandIdentifier.GetGasType, "Gases").recordsAffected);
            Assert.Equal(new byte[] { 3, (byte)'C', (byte)'2', (byte)'5', 0, 0 }, ReadView("Gases"));
            Assert.Equal(1, Run(CommandIdentifier.GetProcessName, "Names").recordsAffected);
            Assert.Equal(new byte[] { 4, (byte)'M', (byte)'I', (byte)'G', 0, 0 }, ReadView("Names"));

            Assert.Equal(1, Run(CommandIdentifier.SetupProcessName, "Setup").recordsAffected);
            byte[] setup = ReadView("Setup");
            Assert.Equal(34, setup.Length);
            Assert.Equal(4, BitConverter.ToInt16(setup, 0));
            Assert.Equal("Pulsed MIG", Encoding.ASCII.GetString(setup, 2, 30).TrimEnd('\0'));
        }

        [Fact]
        public void B02_process_enables_are_set_and_listed_by_flag()
        {
            Sql("INSERT INTO ProcessName ([Name ID], ProcessEnabled) VALUES (1, 1), (2, 1), (3, 0)");
            WriteView("Enable", new byte[] { 2, 0, 0, 0 });

            ProcessResult set = Run(CommandIdentifier.SetProcessEnables, "Enable", new byte[] { 0, 0, 0, 0 });

            Assert.Equal(1, set.recordsAffected);
            Assert.Equal(2, set.newId);
            Assert.Equal(1, Run(CommandIdentifier.GetProcessesEnabled, "On", Int32Field(1)).recordsAffected);
            Assert.Equal(new byte[] { 1, 0 }, ReadView("On"));
            Assert.Equal(2, Run(CommandIdentifier.GetProcessesEnabled, "Off", Int32Field(0)).recordsAffected);
        }

        [Fact]
        public void B02_a_new_wire_type_takes_the_next_id_even_in_an_empty_table()
        {
            byte[] record = { 255, (byte)'N', (byte)'I', 0, 0, 0 };
            WriteView("NewType", record);
            Message msg = BuildMessage(0, "NewType", new byte[] { 0, 0, 255, 0 });

            ProcessResult first = new SetWireType(msg).Process();
            WriteView("NewType", record);
            ProcessResult second = new SetWireType(msg).Process();

            Assert.Equal(1, first.newId);
            Assert.Equal(2, second.newId);
            Assert.StartsWith("NI", (string)Sql("SELECT [Metal TAG] FROM WireType WHERE WireTypeID = 2"));
        }

        [Fact]
        public void B02_selected_lists_follow_the_visible_combinations()
        {
            Sql("INSERT INTO ProcessName ([Name ID], [Process TAG]) VALUES (1, 'MIG'), (2, 'TIG')");
            Sql("INSERT INTO WireSize ([Wire Size ID], [Size TAG]) VALUES (5, '035')");
            Sql("INSERT INTO Combinations (ComboID, ProcessNameID, WireSizeID, Visible) VALUES (10, 1, 5, 1), (11, 2, 5, 0)");

            Assert.Equal(1, new GetSelectedProcesses(BuildMessage(0, "P", Int32Field(1))).Process().recordsAffected);
            Assert.Equal("MIG", Encoding.ASCII.GetString(ReadView("P"), 2, 30).TrimEnd('\0'));
            Assert.Equal(1, new GetSelectedWireSizes(BuildMessage(0, "S", Int32Field(1))).Process().recordsAffected);
        }
    }
}
