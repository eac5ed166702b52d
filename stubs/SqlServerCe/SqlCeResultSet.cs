// Stand-in for System.Data.SqlServerCe.SqlCeResultSet (SQL Server Compact), a forward-only reader
// over Microsoft.Data.Sqlite. Column names match without regard to case; values come back as the
// .NET type of their declared column type (smallint Int16, int Int32, bit Boolean, datetime
// DateTime, ...), as SQL CE returns them; the typed getters convert.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// GetInt16, GetInt32, GetBoolean and GetDateTime pass any column's value through Convert in
    /// this stub, so an int column read with GetInt16 gives its value (70000 throws
    /// OverflowException), unlike SQL Server Compact's reader, which throws InvalidCastException
    /// when the column is not of the getter's type.
    /// </summary>
    public sealed class SqlCeResultSet : IDisposable
    {
        readonly SqliteCommand command;
        readonly SqliteDataReader reader;
        readonly Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        internal SqlCeResultSet(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
            for (int i = 0; i < reader.FieldCount; i++)
                if (!ordinals.ContainsKey(reader.GetName(i)))
                    ordinals.Add(reader.GetName(i), i);
        }

        internal static object Typed(SqliteDataReader reader, int i)
        {
            object value = reader.GetValue(i);
            if (value is DBNull)
                return value;
            string type = (reader.GetDataTypeName(i) ?? "").ToUpperInvariant();
            if (type.Contains("DATE"))
                return value is string ? DateTime.Parse((string)value, CultureInfo.InvariantCulture) : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            if (type == "BIT")
                return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (type.StartsWith("TINYINT"))
                return Convert.ToByte(value, CultureInfo.InvariantCulture);
            if (type.StartsWith("SMALLINT"))
                return Convert.ToInt16(value, CultureInfo.InvariantCulture);
            if (type.StartsWith("BIGINT"))
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (type.StartsWith("INT"))
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return value;
        }

        public object this[string name]
        {
            get
            {
                int i;
                if (!ordinals.TryGetValue(name, out i))
                    throw new IndexOutOfRangeException(name);
                return Typed(reader, i);
            }
        }

        public object this[int ordinal] { get { return Typed(reader, ordinal); } }

        public bool Read() { return reader.Read(); }

        public bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }

        public short GetInt16(int ordinal) { return Convert.ToInt16(this[ordinal], CultureInfo.InvariantCulture); }

        public int GetInt32(int ordinal) { return Convert.ToInt32(this[ordinal], CultureInfo.InvariantCulture); }

        public bool GetBoolean(int ordinal) { return Convert.ToBoolean(this[ordinal], CultureInfo.InvariantCulture); }

        public DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(this[ordinal], CultureInfo.InvariantCulture); }

        public void Close()
        {
            reader.Close();
            command.Dispose();
        }

        public void Dispose() { Close(); }
    }
}
