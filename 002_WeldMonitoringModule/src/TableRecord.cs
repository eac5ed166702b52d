/*
 * Copies rows between the database and plain objects by matching column names to public instance
 * fields through reflection. Each call fetches the table's column list and builds parameterized
 * SQL from it. ToColumn flattens field values for storage, and Set restores stored values into the
 * objects' fields. Keys become @k0, @k1… and stored values become @p0, @p1…, so oValues needs a
 * value at each index of sKeys.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using OpenNETCF.SqlBridge.DataObjects;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Moves the settings of the Table* classes between their objects and the module's database
    /// (DataStore.Connection, opened by Program). A column holds the public field of the same
    /// name: numbers, bool, text (string, StringBuilder, char[]), and structures (the limit unions
    /// of WeldSchedule) as their bytes; fields with no column of their name, and columns with no
    /// field, are left alone.
    /// </summary>
    internal static class TableRecord
    {
        /// <summary>
        /// Reads the rows of table where each key column equals its value, each into a new T.
        /// </summary>
        public static List<T> ReadAll<T>(string sTable, string[] sKeys, object[] oValues) where T : new()
        {
            List<T> lRecords = new List<T>();
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM [" + sTable + "]" + Where(sKeys), DataStore.Connection))
            {
                AddKeys(cmd, sKeys, oValues);
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.None))
                {
                    // The column list is fetched once per call, before the row loop. Columns with
                    // no matching field are skipped by Set.
                    List<string> lColumns = Columns(sTable);
                    while (rs.Read())
                    {
                        T objRecord = new T();
                        foreach (string sColumn in lColumns)
                        {
                            Set(objRecord, sColumn, rs[sColumn]);
                        }
                        lRecords.Add(objRecord);
                    }
                }
            }
            return lRecords;
        }

        /// <summary>
        /// Reads the first row of table where the key columns equal their values into the objects;
        /// false when there is no such row.
        /// </summary>
        public static bool Read(string sTable, string[] sKeys, object[] oValues, params object[] objTargets)
        {
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM [" + sTable + "]" + Where(sKeys), DataStore.Connection))
            {
                AddKeys(cmd, sKeys, oValues);
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.None))
                {
                    // Only the first row returned is used.
                    if (!rs.Read())
                    {
                        return false;
                    }
                    foreach (string sColumn in Columns(sTable))
                    {
                        // Every target receives each column it has a field for, so two targets
                        // that share a field name get the same value.
                        foreach (object objTarget in objTargets)
                        {
                            Set(objTarget, sColumn, rs[sColumn]);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the objects' fields in the row of table with these key values: an existing row
        /// is updated in place, so the rows keep the order they were first written in (the order
        /// Program loads the lists in); a missing one is added.
        /// </summary>
        public static void Write(string sTable, string[] sKeys, object[] oValues, params object[] objSources)
        {
            List<string> lNames = new List<string>();
            List<object> lValues = new List<object>();
            foreach (string sColumn in Columns(sTable))
            {
                // Key columns are left out of the SET list; their values come from oValues, never
                // from the objects' fields.
                if (Array.IndexOf(sKeys, sColumn) >= 0)
                {
                    continue;
                }
                foreach (object objSource in objSources)
                {
                    // Unlike Set, this lookup is case-sensitive, so a field whose name differs
                    // from its column only in case is loaded but not stored.
                    FieldInfo fi = objSource.GetType().GetField(sColumn, BindingFlags.Public | BindingFlags.Instance);
                    if (fi != null)
                    {
                        lNames.Add(sColumn);
                        lValues.Add(ToColumn(fi.GetValue(objSource)));
                        // The first source that has the field supplies the value for this column.
                        break;
                    }
                }
            }
            StringBuilder sSet = new StringBuilder("UPDATE [" + sTable + "] SET ");
            for (int i = 0; i < lNames.Count; i++)
            {
                sSet.Append((i > 0 ? ", [" : "[") + lNames[i] + "] = @p" + i);
            }
            using (SqlCeCommand cmd = new SqlCeCommand(sSet + Where(sKeys), DataStore.Connection))
            {
                AddKeys(cmd, sKeys, oValues);
                AddValues(cmd, lValues);
                // Zero rows changed means no row matched the keys, so control falls through to the
                // INSERT. For example, Write("tblPart", {"usPartID"}, {5}, part) first runs UPDATE
                // [tblPart] SET … WHERE [usPartID] = @k0.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    return;
                }
            }
            StringBuilder sSql = new StringBuilder("INSERT INTO [" + sTable + "] (");
            StringBuilder sParams = new StringBuilder();
            for (int i = 0; i < lNames.Count; i++)
            {
                sSql.Append("[" + lNames[i] + "], ");
                sParams.Append("@p" + i + ", ");
            }
            // Key columns follow the value columns so that the new row carries its keys. For
            // example, value column bMode and key usPartID give INSERT INTO [tblPart] ([bMode],
            // [usPartID]) VALUES (@p0, @k0).
            for (int i = 0; i < sKeys.Length; i++)
            {
                sSql.Append("[" + sKeys[i] + "], ");
                sParams.Append("@k" + i + ", ");
            }
            // Drops the trailing ", " left by the last append in each list.
            sSql.Length -= 2;
            sParams.Length -= 2;
            sSql.Append(") VALUES (" + sParams + ")");
            using (SqlCeCommand cmd = new SqlCeCommand(sSql.ToString(), DataStore.Connection))
            {
                AddKeys(cmd, sKeys, oValues);
                AddValues(cmd, lValues);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the rows of table where the key columns equal their values (all rows for none).
        /// </summary>
        public static void Delete(string sTable, string[] sKeys, object[] oValues)
        {
            using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM [" + sTable + "]" + Where(sKeys), DataStore.Connection))
            {
                AddKeys(cmd, sKeys, oValues);
                cmd.ExecuteNonQuery();
            }
        }

        private static string Where(string[] sKeys)
        {
            StringBuilder sWhere = new StringBuilder();
            for (int i = 0; i < sKeys.Length; i++)
            {
                sWhere.Append((i == 0 ? " WHERE [" : " AND [") + sKeys[i] + "] = @k" + i);
            }
            return sWhere.ToString();
        }

        private static void AddKeys(SqlCeCommand cmd, string[] sKeys, object[] oValues)
        {
            for (int i = 0; i < sKeys.Length; i++)
            {
                // These names must match the @kN placeholders of Where and of the INSERT list, so
                // values pair with sKeys position by position.
                cmd.Parameters.AddWithValue("@k" + i, oValues[i]);
            }
        }

        private static void AddValues(SqlCeCommand cmd, List<object> lValues)
        {
            for (int i = 0; i < lValues.Count; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, lValues[i]);
            }
        }

        private static List<string> Columns(string sTable)
        {
            List<string> lColumns = new List<string>();
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT name FROM pragma_table_info(@table)", DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@table", sTable);
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.None))
                {
                    while (rs.Read())
                    {
                        lColumns.Add((string)rs[0]);
                    }
                }
            }
            return lColumns;
        }

        private static object ToColumn(object oValue)
        {
            // A char[] becomes a string of its full length, with trailing padding included.
            if (oValue is char[])
            {
                return new string((char[])oValue);
            }
            if (oValue is StringBuilder)
            {
                return oValue.ToString();
            }
            // Non-primitive value types (the limit unions) are marshaled into a pinned byte array
            // of their unmanaged size. The finally block frees the handle even if marshaling
            // throws.
            if (oValue != null && oValue.GetType().IsValueType && !oValue.GetType().IsPrimitive)
            {
                byte[] bValue = new byte[Marshal.SizeOf(oValue)];
                GCHandle hValue = GCHandle.Alloc(bValue, GCHandleType.Pinned);
                try
                {
                    Marshal.StructureToPtr(oValue, hValue.AddrOfPinnedObject(), false);
                }
                finally
                {
                    hValue.Free();
                }
                return bValue;
            }
            return oValue;
        }

        private static void Set(object objTarget, string sColumn, object oValue)
        {
            // This match ignores case, unlike the lookup in Write.
            FieldInfo fi = objTarget.GetType().GetField(sColumn, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // A missing field or a NULL column leaves the field's current value, so values set at
            // construction survive.
            if (fi == null || oValue is DBNull)
            {
                return;
            }
            Type t = fi.FieldType;
            if (t == typeof(StringBuilder))
            {
                // The existing StringBuilder is cleared and refilled in place, so other references
                // to it see the new text.
                StringBuilder sb = (StringBuilder)fi.GetValue(objTarget);
                sb.Length = 0;
                sb.Append(Convert.ToString(oValue));
            }
            else if (t == typeof(char[]))
            {
                // Writes into the existing array without resizing it. With a 20-char field, "Cell
                // 4" fills six chars, the other 14 become spaces, and a longer value is cut at 20.
                char[] cField = (char[])fi.GetValue(objTarget);
                string sValue = Convert.ToString(oValue);
                for (int i = 0; i < cField.Length; i++)
                {
                    cField[i] = i < sValue.Length ? sValue[i] : ' ';
                }
            }
            else if (t.IsValueType && !t.IsPrimitive && oValue is byte[])
            {
                // The stored bytes are pinned and marshaled into a new structure of the field's
                // type, which then replaces the field's value.
                GCHandle hValue = GCHandle.Alloc(oValue, GCHandleType.Pinned);
                try
                {
                    fi.SetValue(objTarget, Marshal.PtrToStructure(hValue.AddrOfPinnedObject(), t));
                }
                finally
                {
                    hValue.Free();
                }
            }
            else if (t.IsPrimitive || t == typeof(string))
            {
                // Converts with invariant culture, so a stored 3 becomes byte 3 for a byte field,
                // and a value beyond the field's range makes Convert throw OverflowException.
                // Fields of any other type are not set.
                fi.SetValue(objTarget, Convert.ChangeType(oValue, t, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
