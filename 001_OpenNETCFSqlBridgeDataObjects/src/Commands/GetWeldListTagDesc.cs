/*
 * Takes a 32-bit process program id from the message. It finds every weld-list entry whose combo
 * number is bound through BankCombos to a combination with that ProcessProgramID. Each entry's tag
 * and description are written to the memory-mapped view as WeldListTagDesc records. The
 * ProcessResult carries the view number and the count of records written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Writes the tag and description of each weld-list row whose combination uses the requested
    /// process program into the shared-memory view, one fixed record per row.
    /// </summary>
    public class GetWeldListTagDesc : Command
    {
        public GetWeldListTagDesc(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The id occupies bytes 4 to 7, so GetViewNameOffset returns 4 + 4 = 8.
        /// </summary>
        const int PROCESS_PROGRAM_ID_OFFSET = 4;

        /// <summary>
        /// One program can be used by several combinations, and one combo number by several welds.
        /// A single id may therefore yield many rows, or none when no combination uses it.
        /// </summary>
        const string SQL = "SELECT        " +
            "WeldList.WeldTAG, " +
            "WeldList.WeldDescription " +

            "FROM          " +
            "BankCombos INNER JOIN " +
            "Combinations ON " +
            "BankCombos.CombinationID = Combinations.ComboID INNER JOIN " +
            "WeldList ON " +
            "BankCombos.ComboNumber = WeldList.WeldComboNum " +
            "WHERE         (Combinations.ProcessProgramID = {0}) ";

        public override int GetViewNameOffset()
        {
            return PROCESS_PROGRAM_ID_OFFSET + sizeof(int);
        }

        int ProcessProgramID { get { return BitConverter.ToInt32(base.MessageBytes, PROCESS_PROGRAM_ID_OFFSET); } }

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
                    var entity = new dao.WeldListTagDesc();

                    object dbValue;

                    dbValue = resultSet["WeldTAG"];
                    // The tag becomes the entity's ShortName and the description its
                    // LongDescription, and nulls become empty strings.
                    entity.ShortName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString();

                    dbValue = resultSet["WeldDescription"];
                    entity.LongDescription = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString();

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    // Flushing per record keeps the view current as each row is added.
                    viewFile.Flush();

                    results.recordsAffected++;
                }

                resultSet.Close();
            }

            return results;
        }


    }
}
