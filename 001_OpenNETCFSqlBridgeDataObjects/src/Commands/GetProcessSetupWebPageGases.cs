/*
 * Lists every row of the GasType table as an Entities.ProcessSetupWebPageGases record, holding the
 * gas ID and its description, and writes these records into the request's memory-mapped view.
 * Exactly 38 bytes are written per row, so every gas takes up the same slot size in the view. The
 * view is opened before the query results are read, so an empty table still yields a view number.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetProcessSetupWebPageGases : Command 
    {
        /// <summary>
        /// These column names contain spaces, so they need brackets here; the lookups below use the
        /// same names without brackets.
        /// </summary>
        private const string SQL = "SELECT     [Gas ID], [Gas Description] " +
			                        "FROM       GasType";

        public GetProcessSetupWebPageGases(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // No parameter is read from this message; offset 4 is returned directly.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile vw;

                result.viewNumber = ViewManager.GetView(ViewName, out vw);
                while (resultSet.Read())
                {
                    Entities.ProcessSetupWebPageGases item = new Entities.ProcessSetupWebPageGases();

                    object field;
					
					field = resultSet["Gas ID"];
					// A NULL ID becomes 0, and an ID outside the Int16 range makes Convert.ToInt16
					// throw OverflowException.
					item.GasID = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
					
					field = resultSet["Gas Description"];
					// A NULL description becomes an empty string, so Serialize always receives a
					// non-null string.
					item.GasName = field is DBNull ? string.Empty : field.ToString();

					byte[] itemData = item.Serialize();
					// Only the first 38 bytes of each serialized record are written, which fixes
					// each gas record at 38 bytes in the view.
					vw.Write(itemData, 0, 38);
					vw.Flush();
                    result.recordsAffected++;
                }
                // Cleanup.
                resultSet.Close();
                return result;
            }
        }
    }
}
