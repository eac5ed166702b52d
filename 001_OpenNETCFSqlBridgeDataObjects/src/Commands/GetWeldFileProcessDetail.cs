/*
 * Builds the full process description for the combination assigned to a combo number. The 32-bit
 * value from the message selects a BankCombos row. Inner joins then bring in the combination's
 * author, descriptions and date, plus the names of its gas, process, wire alloy, wire type and
 * wire size from their lookup tables. Each result row is copied column by column into a
 * WeldFileProcessDetail, serialized and written to the memory-mapped view. The record count and
 * view number are returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.Win32;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldFileProcessDetail : Command
    {
        public GetWeldFileProcessDetail(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int PROCESS_PROGRAM_ID_OFFSET = 4;

        /// <summary>
        /// Every join is inner, so a combination whose gas, process, alloy, size or type id has no
        /// lookup row produces no result at all, not a row with empty names.
        /// </summary>
        const string SQL = "SELECT " +
            "Combinations.Author, " +
            "Combinations.ShortDescription, " +
            "Combinations.LongDescription, " +
            "Combinations.Date, " +
            "GasType.[Gas Description], " +
            "ProcessName.[Long Name], " +
            "WireAlloy.WireAlloyDesc, " +
            "WireType.[Metal Name], " +
            "WireSize.[Size name] " +

            "FROM          " +
            "BankCombos INNER JOIN " +
            "Combinations ON " +
            "BankCombos.CombinationID = Combinations.ComboID INNER JOIN " +
            "GasType ON " +
            "Combinations.GasID = GasType.[Gas ID] INNER JOIN " +
            "ProcessName ON " +
            "Combinations.ProcessNameID = ProcessName.[Name ID] INNER JOIN " +
            "WireAlloy ON " +
            "Combinations.WireAlloyID = WireAlloy.WireAlloyID INNER JOIN " +
            "WireSize ON " +
            "Combinations.WireSizeID = WireSize.[Wire Size ID] INNER JOIN " +
            "WireType ON " +
            "Combinations.WireTypeID = WireType.WireTypeID " +
            "WHERE (BankCombos.ComboNumber = {0})";

        /// <summary>
        /// This is a 4-byte value at byte 4, compared with BankCombos.ComboNumber, and
        /// GetViewNameOffset gives 4 + 4 = 8.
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
                    var entity = new dao.WeldFileProcessDetail();

                    object dbValue;

                    // Result columns are read by their unqualified names, for example "Gas
                    // Description" for GasType.[Gas Description]. These names must match the
                    // columns in the SELECT list, or the lookup fails.
                    dbValue = resultSet["Author"];
                    entity.Author = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["Gas Description"];
                    entity.GasName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["Size name"];
                    entity.WireSizeName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["WireAlloyDesc"];
                    entity.AlloyName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["Metal Name"];
                    entity.MetalName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    dbValue = resultSet["Long Name"];
                    entity.ProcessLongName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 

                    // The combination's Date column fills TimeStamp, and ShortDescription below
                    // fills ShortName.
                    dbValue = resultSet["Date"];
                    entity.TimeStamp = (dbValue is System.DBNull) ? new SystemTime() : SystemTime.FromDateTime((DateTime)dbValue); 

                    dbValue = resultSet["ShortDescription"];
                    entity.ShortName = (dbValue is System.DBNull) ? string.Empty : dbValue.ToString(); 


                    dbValue = resultSet["LongDescription"];

                    entity.LongDescriptionBlob = dbValue is System.DBNull ? string.Empty : Convert.ToString(dbValue);


                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    // Each record is flushed before the next row is read.
                    viewFile.Flush();

                    results.recordsAffected++;
                }

                resultSet.Close();
            }

            return results;
        }
    }
}
