// Stand-in for System.Data.SqlServerCe (SQL Server Compact): the members the project calls, handing
// the work to Microsoft.Data.Sqlite. The database file is SQLite.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions { None = 0, Updatable = 1, Scrollable = 2, Sensitive = 4, Insensitive = 8 }

    public enum RepairOption { DeleteCorruptedRows, RecoverCorruptedRows, RecoverAllPossibleRows, RecoverAllOrFail }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        /// <summary>Takes a SQL CE connection string ("Data Source = file.sdf").</summary>
        public SqlCeConnection(string connectionString)
        {
            Inner = new SqliteConnection(ToSqlite(connectionString));
        }

        internal static string ToSqlite(string connectionString)
        {
            Match m = Regex.Match(connectionString ?? "", @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
            string file = m.Success ? m.Groups[1].Value.Trim() : connectionString;
            return new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadWrite }.ToString();
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open()
        {
            try
            {
                Inner.Open();
                // SQLite reads the file lazily; reading the schema once refuses a file that is not
                // a database at the open, as SQL CE does. An empty file is an empty database.
                using (SqliteCommand cmd = new SqliteCommand("SELECT count(*) FROM sqlite_master", Inner))
                    cmd.ExecuteScalar();
            }
            catch (SqliteException ex)
            {
                Inner.Close();
                throw new SqlCeException(ex.Message, ex);
            }
        }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class SqlCeEngine
    {
        readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = SqlCeConnection.ToSqlite(connectionString);
        }

        string Run(string sql)
        {
            using (SqliteConnection c = new SqliteConnection(connectionString))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, c))
                    return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>True when SQLite's integrity check finds nothing wrong.</summary>
        public bool Verify()
        {
            return Run("PRAGMA integrity_check") == "ok";
        }

        /// <summary>SQLite rebuilds its indexes; the destination and option have no counterpart.</summary>
        public void Repair(string destination, RepairOption option)
        {
            Run("REINDEX");
        }

        public void Compact(string destination)
        {
            Run("VACUUM");
        }
    }
}
