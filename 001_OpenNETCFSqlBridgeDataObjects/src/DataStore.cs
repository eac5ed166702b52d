/*
 * Holds the one shared SQL Server CE connection that the commands use through
 * DataStore.Connection, along with maintenance helpers. OpenConnection has to succeed before
 * commands run or TableExists is called. It also records the connection string that RepairDatabase
 * and CompactDatabase build their engines from, and ShutDown closes and drops the connection.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;

using OpenNETCF.WindowsCE;

namespace OpenNETCF.SqlBridge.DataObjects
{
    public static class DataStore
    {
        private static SqlCeConnection s_connection;
        private static string s_connectionString;

        public static SqlCeConnection Connection
        {
            get { return s_connection; }
            private set { s_connection = value; }
        }

        public static string ConnectionString
        {
            get { return s_connectionString; }
            private set { s_connectionString = value; }
        }

        /// <summary>
        /// Expects an opened connection. Afterwards Connection is null until OpenConnection runs
        /// again.
        /// </summary>
        public static void ShutDown()
        {
            s_connection.Close();
            s_connection.Dispose();
            s_connection = null;
        }

        public static bool OpenConnection(string databaseName)
        {
            // An open connection is closed and disposed before it is replaced, so reopening on
            // another file does not leave the old one open.
            if (Connection != null && Connection.State != System.Data.ConnectionState.Closed)
            {
                Helper.DebugMsg(string.Format("DB {0} is open.\r\n", databaseName));

                Connection.Close();
                Connection.Dispose();
            }

            // create a connection to the database
            ConnectionString = string.Format("Data Source = {0}", databaseName);

            // check if database exists
            if (!File.Exists(databaseName))
            {
                // ConnectionString has already been updated here, but Connection is not replaced,
                // so callers must check for a false return.
                Helper.DebugMsg(string.Format("DB does not exist - {0}\r\n", databaseName));
                return false;
            }

            try
            {
                Connection = new SqlCeConnection(ConnectionString);
                Connection.Open();
                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugMsg(string.Format("Failed to open {0}\r\n{1}\r\n", databaseName, ex));
                return false;
            }
        }

        public static void RepairDatabase()
        {
            SqlCeEngine engine = new SqlCeEngine(ConnectionString);
            try
            {
                // Repair runs only when Verify reports damage, recovering the rows it can. Any
                // exception is only logged, so the caller gets no signal.
                if (!engine.Verify())
                {
                    engine.Repair(null, RepairOption.RecoverCorruptedRows);
                }
            }
            catch (Exception ex) 
            {
                Helper.DebugMsg(string.Format("Repair failed\r\n{0}\r\n", ex));
            }
        }

        public static void CompactDatabase()
        {
            SqlCeEngine engine = new SqlCeEngine(ConnectionString);
            try
            {
                // Like the repair, this works from ConnectionString, so OpenConnection must have
                // been called at least once. Failures are only logged.
                engine.Compact(null);
            }
            catch (Exception ex)
            {
                Helper.DebugMsg(string.Format("Compact failed\r\n{0}\r\n", ex));
            }
        }

        public static bool TableExists(string tableName)
        {
            using (SqlCeCommand comm = new SqlCeCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName", s_connection))
            {
                // A null name is passed as an empty string instead of null.
                comm.Parameters.AddWithValue("@tableName", (object)tableName ?? string.Empty);
                Object returnValue = comm.ExecuteScalar();
                // A count of 0 returns false, and any other count returns true.
                return !(Convert.ToInt32(returnValue) == 0);
            }
        }
    }
}
