using System;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;
using OpenNETCF;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.WindowsCE.Messaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.SqlBridge
{
    /// <summary>
    /// Base of the SqlBridge tests: a fresh database made from the shipped schema, opened through the
    /// OpenDatabase command, and views in a folder of the test's own.
    /// </summary>
    public abstract class BridgeTest : IDisposable
    {
        protected readonly string Folder;
        protected readonly string DatabaseFile;

        protected BridgeTest()
        {
            Folder = Path.Combine(Path.GetTempPath(), "sqlbridge-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("OPENNETCF_IPC_DIR", Folder);
            DatabaseFile = Path.Combine(Folder, "test.sdf");
            CreateDatabase(DatabaseFile);
            Assert.Equal(1, Run(CommandIdentifier.OpenDatabase, DatabaseFile).recordsAffected);
        }

        public static void CreateDatabase(string file)
        {
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SqlBridge", "schema.sql"));
            using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(schema, c))
                    cmd.ExecuteNonQuery();
            }
            SqliteConnection.ClearAllPools();
        }

        /// <summary>Runs SQL on the test database, outside the bridge, to seed or check it.</summary>
        protected object Sql(string sql)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + DatabaseFile))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, c))
                    return cmd.ExecuteScalar();
            }
        }

        /// <summary>The message the main application sends: identifier, fields, then the UTF-16 name.</summary>
        public static Message BuildMessage(CommandIdentifier id, string name, byte[] fields = null)
        {
            fields = fields ?? new byte[2];
            byte[] body = Encoding.Unicode.GetBytes(name ?? "");
            byte[] message = new byte[2 + fields.Length + body.Length];
            BitConverter.GetBytes((ushort)id).CopyTo(message, 0);
            fields.CopyTo(message, 2);
            body.CopyTo(message, 2 + fields.Length);
            return new Message(message);
        }

        /// <summary>Runs a command the way the service does: the factory builds it, Process runs it.</summary>
        protected static ProcessResult Run(CommandIdentifier id, string name, byte[] fields = null)
        {
            return CommandFactory.GetCommand(BuildMessage(id, name, fields)).Process();
        }

        protected void WriteView(string name, byte[] record)
        {
            File.Delete(IpcFolder.PathOf(name, ".view"));
            using (MemoryMappedFile view = MemoryMappedFile.CreateInMemoryMap(name))
                view.Write(record, 0, record.Length);
        }

        protected byte[] ReadView(string name)
        {
            return File.ReadAllBytes(IpcFolder.PathOf(name, ".view"));
        }

        public void Dispose()
        {
            if (DataStore.Connection != null)
                DataStore.ShutDown();
            SqliteConnection.ClearAllPools();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
