/*
 * Answers a request for one bank's error log. It reads a 16-bit bank number from the message and
 * selects every ErrorLog row for that bank from the SQL Server CE store. Each row is written into
 * a memory-mapped view as a serialized ErrorLog record, one after another in read order. The
 * ProcessResult carries the view number and the count of records written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetBankErrorLog : Command
    {
        public GetBankErrorLog(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The bank number is a 2-byte value starting at byte 4 of the message.
        /// </summary>
        const int c_bankNumberOffset = 4;

        /// <summary>
        /// Returns 4 + 2 = 6, the first byte after the bank number.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return c_bankNumberOffset + sizeof(short);
        }

        /// <summary>
        /// BitConverter reads this in the machine's byte order, and it throws if the message is
        /// shorter than 6 bytes.
        /// </summary>
        public short BankNumber { get { return BitConverter.ToInt16(MessageBytes, c_bankNumberOffset); } }

        const string SQL = "SELECT [Time Stamp], " +
        "[Bank Number]," +
        "[Weld File Number]," +
        "[Sequence State]," +
        "[Error Type]," +
        "[Error Blob] " +
        "FROM   ErrorLog " +
        "WHERE  [Bank Number] = '{0}'";

        public override ProcessResult Process()
        {
            var results = new ProcessResult();

            using (SqlCeCommand sqlCom = new SqlCeCommand(string.Format(SQL, BankNumber), DataStore.Connection))

            using (SqlCeResultSet resultSet = sqlCom.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile viewFile;
                // The view is obtained before any row is read, so its number is returned even when
                // no row matches and recordsAffected stays 0.
                results.viewNumber = ViewManager.GetView(this.ViewName, out viewFile);

                while (resultSet.Read())
                {
                    var entity = new dao.ErrorLog();

                    object dbValue;

                    dbValue = resultSet["Time Stamp"];
                    // Null columns become defaults, so every row still yields a full record: an
                    // empty SystemTime here, 0 for the numeric columns below and an empty string
                    // for the blob. A numeric value outside the short range makes Convert.ToInt16
                    // throw.
                    entity.TimeStamp = (dbValue is System.DBNull) ? new SystemTime() : SystemTime.FromDateTime((DateTime)dbValue);

                    dbValue = resultSet["Bank Number"];
                    entity.BankNumber = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["Weld File Number"];
                    entity.WeldFileNumber = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["Sequence State"];
                    entity.SequenceState = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["Error Type"];
                    entity.ErrorType = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["Error Blob"];
                    entity.ErrorBlob = dbValue is System.DBNull ? string.Empty : Convert.ToString(dbValue);

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);

                    results.recordsAffected++;
                }

                resultSet.Close();
            }

            return results;
        }
    }
}
