/*
 * Returns the author, date and descriptions of the combination assigned to a combo number. The
 * 32-bit value from the message is matched against BankCombos.ComboNumber, and the join follows
 * CombinationID to the Combinations row. Each result is written to the memory-mapped view as a
 * serialized CustomProgramInformation record. A combo number with no matching row in either table
 * yields zero records.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetCustomProgramInformation : Command
    {
        public GetCustomProgramInformation(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int PROCESS_PROGRAM_ID_OFFSET = 4;

        const string SQL = "SELECT " +
            "Combinations.LongDescription, " +
            "Combinations.Author, " +
            "Combinations.Date, " +
            "Combinations.ShortDescription " +

            "FROM          " +
            "BankCombos INNER JOIN " +
            "Combinations ON " +
            "BankCombos.CombinationID = Combinations.ComboID " +
            "WHERE (BankCombos.ComboNumber = {0})";

        /// <summary>
        /// The query compares this value with BankCombos.ComboNumber. It sits at bytes 4 to 7, so
        /// GetViewNameOffset returns 8.
        /// </summary>
        private int ProcessProgramID { get { return BitConverter.ToInt32(base.MessageBytes, PROCESS_PROGRAM_ID_OFFSET); } }

        public override int GetViewNameOffset()
        {
            return PROCESS_PROGRAM_ID_OFFSET + sizeof(int);
        }

        public override ProcessResult Process()
        {
            var results = new ProcessResult();

            using (SqlCeCommand sqlCom = new SqlCeCommand(string.Format(SQL, this.ProcessProgramID), DataStore.Connection))
            using (SqlCeResultSet resultSet = sqlCom.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile viewFile;
                results.viewNumber = ViewManager.GetView(this.ViewName, out viewFile);

                while (resultSet.Read())
                {
                    var entity = new dao.CustomProgramInformation();

                    object dbValue;

                    // Columns are fetched by name, so the order here need not follow the SELECT
                    // list.
                    dbValue = resultSet["Author"];
                    entity.Author = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["Date"];
                    // A null Date becomes an empty SystemTime. A non-null value must be a DateTime
                    // or the cast throws.
                    entity.Date = dbValue is System.DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)dbValue);

                    dbValue = resultSet["ShortDescription"];
                    entity.ShortDescription = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["LongDescription"];

                    entity.LongDescriptionBlob = dbValue is System.DBNull ? string.Empty : Convert.ToString(dbValue);

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    viewFile.Flush();

                    results.recordsAffected++;
                }

                resultSet.Close();
            }

            return results;
        }
    }
}
