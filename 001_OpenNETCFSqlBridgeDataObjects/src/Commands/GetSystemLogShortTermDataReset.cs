/*
 * Collects the system change log entries whose System Log Type is 7 or 15 and writes them to a
 * shared-memory view. For each row, Process builds a SystemLogShortTermDataReset with its
 * timestamp, bank number, weld file number, sequence state and log type. It serializes the record
 * and writes it to the view from ViewManager. The view number and row count are returned.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetSystemLogShortTermDataReset : Command
    {
        const string SQL =
            "SELECT     [TimeStamp], [Bank Number], [Weld File Number], [Sequence State], [System Log Type] " +
            "FROM       SystemChangeLog " +
            "WHERE      ([System Log Type] = 7) OR " +
            "   ([System Log Type] = 15)";

        public GetSystemLogShortTermDataReset(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset() { return 4; }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    SystemLogShortTermDataReset systemLogShortTermDataReset = new SystemLogShortTermDataReset();

                    object value;
                    value = rs["TimeStamp"];
                    // A null timestamp becomes a new SystemTime. Otherwise the value is cast to
                    // DateTime, so a column of another type throws InvalidCastException;
                    // SystemTime.FromDateTime then gives the OpenNETCF.Win32 form that the record
                    // holds.
                    systemLogShortTermDataReset.TimeStamp = value is DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)value);

                    value = rs["Bank Number"];
                    systemLogShortTermDataReset.BankNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Weld File Number"];
                    systemLogShortTermDataReset.WeldFileNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["Sequence State"];
                    systemLogShortTermDataReset.SequenceState = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    value = rs["System Log Type"];
                    systemLogShortTermDataReset.SystemLogType = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    byte[] buff = systemLogShortTermDataReset.Serialize();

                    // Exactly 24 bytes of the serialized record are written per row, whatever
                    // buff.Length is, and no Flush call follows the write.
                    file.Write(buff, 0, 24);

                    results.recordsAffected++;
                }

                rs.Close();
            }

            return results;
        }
    }
}
