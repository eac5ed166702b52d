// Stand-in for System.Data.SqlServerCe commands and parameters (SQL Server Compact), over
// Microsoft.Data.Sqlite. Two pieces of SQL CE's dialect that SQLite lacks are mapped as SQL CE
// understands them: INFORMATION_SCHEMA.TABLES, and the strings 'True'/'False' compared with a bit
// column.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            Items.Add(parameter);
            return parameter;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        static readonly Regex BitLiteral = new Regex(@"=\s*'(True|False)'", RegexOptions.IgnoreCase);
        readonly SqlCeConnection connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        public string CommandText { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        SqliteCommand Build()
        {
            if (connection == null)
                throw new InvalidOperationException("The command has no connection.");
            // SQL CE's engine takes the command text as a NUL-terminated string, so text after a
            // NUL (such as the padding of a fixed-size field formatted into it) is not part of it.
            string sql = CommandText.Split('\0')[0].Replace("INFORMATION_SCHEMA.TABLES",
                "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table')");
            sql = BitLiteral.Replace(sql, m => "= " + (m.Groups[1].Value.Equals("True", StringComparison.OrdinalIgnoreCase) ? "1" : "0"));
            SqliteCommand cmd = new SqliteCommand(sql, connection.Inner);
            foreach (SqlCeParameter p in Parameters.Items)
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Build())
                return Wrap(() => cmd.ExecuteNonQuery());
        }

        /// <summary>The first column of the first row, typed by its declared column type.</summary>
        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Build())
            using (SqliteDataReader reader = Wrap(() => cmd.ExecuteReader()))
            {
                if (!reader.Read() || reader.FieldCount == 0)
                    return null;
                return SqlCeResultSet.Typed(reader, 0);
            }
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            SqliteCommand cmd = Build();
            return new SqlCeResultSet(cmd, Wrap(() => cmd.ExecuteReader()));
        }

        static T Wrap<T>(Func<T> f)
        {
            try
            {
                return f();
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message, ex);
            }
        }

        public void Dispose() { }
    }
}
