/*
 * Lists every row of the WireType table as an Entities.ProcessSetupWebPageWireTypes record,
 * holding the wire type ID and the metal name, and writes these records one after another into the
 * request's memory-mapped view. The view is opened before any row is read, so an empty table still
 * yields a view number, with recordsAffected at 0. Each record is written at its full serialized
 * length.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetProcessSetupWebPageWireTypes : Command 
    {
        private const string SQL = "SELECT     WireTypeID, [Metal Name] " +
			                        "FROM       WireType";

        public GetProcessSetupWebPageWireTypes(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // This request carries no parameter in its message, so the offset returned is simply
            // 4.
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
                    Entities.ProcessSetupWebPageWireTypes item = new Entities.ProcessSetupWebPageWireTypes();

                    object field;
					
					field = resultSet["WireTypeID"];
                    // A NULL ID becomes 0; a value outside -32768..32767 throws OverflowException
                    // and stops the remaining rows.
                    item.WireTypeID = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
					
					field = resultSet["Metal Name"];
                    // A NULL name becomes an empty string, so Serialize never receives null.
                    item.MetalName = field is DBNull ? string.Empty : field.ToString();

                    // The record length comes entirely from the entity's Serialize, not from a
                    // fixed size in this command.
                    byte[] itemData = item.Serialize();
                    vw.Write(itemData, 0, itemData.Length);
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
