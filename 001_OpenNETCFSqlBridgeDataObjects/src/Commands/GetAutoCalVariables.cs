/*
 * Reads every row of the AutoCalVariables table, turns each row into an Entities.AutoCalVariables
 * record of thirteen unsigned 16-bit fields, and writes the serialized records one after another
 * into the memory-mapped view named by the request. Process gets the view from ViewManager before
 * reading any row, so result.viewNumber is set even when the table is empty. In that case
 * recordsAffected stays 0; otherwise it equals the number of records written to the view.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetAutoCalVariables : Command 
    {
        /// <summary>
        /// The mapping below reads each column by name, not by position, so renaming a column means
        /// changing both this text and the matching lookup.
        /// </summary>
        private const string SQL = "SELECT     MinVolts, MaxVolts, MinWFS, MaxWFS, MinVoltsCalPoint, MaxVoltsCalPoint, MinWFSCalPoint, " +
			                        "           MaxWFSCalPoint, MinVoltsCalStatus, MaxVoltsCalStatus, MinWFSCalStatus, MaxWFSCalStatus, " +
			                        "           ManualCalStatus " +
			                        "FROM       AutoCalVariables";

        public GetAutoCalVariables(Message msg)
            : base(msg.MessageBytes) { }

        /// <summary>
        /// This request reads no parameter from its message bytes, and it returns offset 4, which
        /// is where the commands that do carry parameters keep their first one.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // Formatting without arguments leaves the text unchanged, since the query contains no
            // placeholders.
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile vw;

                // The view is fetched before the loop, so an empty table still returns a view
                // number, with no records written.
                result.viewNumber = ViewManager.GetView(ViewName, out vw);
                while (resultSet.Read())
                {
                    Entities.AutoCalVariables item = new Entities.AutoCalVariables();

                    object field;
					
					field = resultSet["MinVolts"];
                    // A NULL column is stored as 0. A value outside 0..65535, such as -1 or 70000,
                    // makes Convert.ToUInt16 throw OverflowException, which ends Process before
                    // the remaining rows are written.
                    item.MinVolts = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MaxVolts"];
                    item.MaxVolts = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MinWFS"];
                    item.MinWFS = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MaxWFS"];
                    item.MaxWFS = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MinVoltsCalPoint"];
                    item.MinVCalPt = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MaxVoltsCalPoint"];
                    item.MaxVCalPt = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MinWFSCalPoint"];
                    item.MinWFSCalPt = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MaxWFSCalPoint"];
                    item.MaxWFSCalPt = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MinVoltsCalStatus"];
                    item.MinVCalStatus = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);

					field = resultSet["MaxVoltsCalStatus"];
                    item.MaxVCalStatus = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MinWFSCalStatus"];
                    item.MinWFSCalStatus = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["MaxWFSCalStatus"];
                    item.MaxWFSCalStatus = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);
					
					field = resultSet["ManualCalStatus"];
                    item.ManualCalStatus = field is DBNull ? (UInt16)0 : Convert.ToUInt16(field);

                    // Each record's bytes follow the previous record in the view, and the view is
                    // flushed after every row rather than once at the end.
                    byte[] itemData = item.Serialize();
                    vw.Write(itemData, 0, itemData.Length);
                    vw.Flush();
                    // This counts records written to the view, not database rows changed.
                    result.recordsAffected++;
                }
                // Cleanup.
                resultSet.Close();
                return result;
            }
        }
    }
}
