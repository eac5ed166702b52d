/*
 * Reads every ProcessName row, ordered by Name ID, and writes each one serialized into the
 * memory-mapped view that ViewManager returns for this command's view name. The view is fetched
 * once, before the loop, and every row is written to it in turn. Process returns the view number
 * and the count of rows written. With an empty table nothing is written and the count stays 0.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetProcessName : Command
    {
        private const string SQL =
@"SELECT   [Process TAG], [Name ID] 
FROM     ProcessName 
ORDER BY [Name ID]";

        public GetProcessName(Message msg)
            : base(msg.MessageBytes)
        { }


        public override int GetViewNameOffset()
        {
            return 4;
        }



        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();

            #region get data
            using (var cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (var results = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile viewObject;
                // The view is acquired once, so all rows go into the same view rather than one
                // view per row.
                returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);
                while (results.Read())
                {
                    var entity = new ProcessName();
                    var val = results["Process TAG"];
                    // A NULL tag becomes an empty string, so the serialized record never carries a
                    // null.
                    entity.Name = (val is System.DBNull) ? string.Empty : val.ToString();
                    val = results["Name ID"];
                    // A NULL id becomes 0. Convert.ToByte throws OverflowException for an id
                    // outside 0–255.
                    entity.NameID = (val is System.DBNull) ? (byte)0 : System.Convert.ToByte(val);

                    var data = entity.Serialize();
                    viewObject.Write(data, 0, data.Length);
                    viewObject.Flush();

                    returnValue.recordsAffected++;
                }
                results.Close();
            }
            #endregion

            return returnValue;
        }
    }
}
