/*
 * Fetches the long description of one combination. A 32-bit id from the message is matched against
 * Combinations.ComboID. Each matching row is written to the memory-mapped view as a serialized
 * CustomProgramDetail record, and the record count and view number are returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetCustomProgramDetail : Command
    {
        public GetCustomProgramDetail(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int PROCESS_PROGRAM_ID_OFFSET = 4;

        const string SQL = "SELECT " +
            "LongDescription " +

            "FROM          " +
            "Combinations " +
            "WHERE         (ComboID = {0})";

        /// <summary>
        /// This is read from bytes 4 to 7, and GetViewNameOffset returns 4 + 4 = 8, the byte just
        /// past it.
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
                    var entity = new dao.CustomProgramDetail();

                    object dbValue;

                    dbValue = resultSet["LongDescription"];

                    // A null description becomes an empty string, so a record is still written for
                    // the row.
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
