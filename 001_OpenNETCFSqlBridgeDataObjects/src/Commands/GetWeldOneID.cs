/*
 * For every weld in WeldList, reports the command settings of the sequence state that its Weld1ID
 * points to. Each joined row becomes a WeldOneID record, which is serialized into the
 * memory-mapped view named in the message. The query has no parameters, so every weld with a
 * matching state is returned. The inner join leaves out a weld whose Weld1ID has no
 * SequenceStateList row. Process reports the view number and the row count.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetWeldOneID : Command
    {
        /// <summary>
        /// The selected column names must match the names used in the indexer lookups below.
        /// Current is bracketed in the SQL but looked up as plain "Current".
        /// </summary>
        private const string SQL =
@"SELECT     SequenceStateList.Volts, SequenceStateList.Trim, SequenceStateList.[Current],
            SequenceStateList.WFS, SequenceStateList.Inductance, SequenceStateList.SharpArc,
            WeldList.Weld1ID, WeldList.Weld_Number
FROM       WeldList INNER JOIN SequenceStateList ON 
            WeldList.Weld1ID = SequenceStateList.SequenceStateID";

        public GetWeldOneID(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            // No parameter is read from the message, so 4 is the first offset this class uses.
            return 4;
        }

        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();

            #region get data from database
            // string.Format with no arguments returns the text unchanged as long as it contains no
            // braces; a brace would make it throw FormatException.
            using (var cmd = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
            using (var results = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile viewObject;
                returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);
                while (results.Read())
                {
                    var entity = new WeldOneID();
                    var val = results["Weld1ID"];
                    // Each column fills one entity field. NULL becomes 0, and Convert.ToInt16
                    // throws OverflowException when a value does not fit in a short.
                    entity.WeldID = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["Weld_Number"];
                    entity.WeldNumber = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["Volts"];
                    entity.VoltsCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["Trim"];
                    entity.TrimCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["Current"];
                    entity.CurrentCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["WFS"];
                    entity.WFSCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["Inductance"];
                    entity.InductanceCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                    val = results["SharpArc"];
                    entity.SharpArcCommand = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);

                    // Records are written back to back, one per joined row, in the order the
                    // database returns them; the query sets no ORDER BY.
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
