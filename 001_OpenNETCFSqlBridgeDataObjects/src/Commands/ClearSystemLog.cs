// ------------------------------------------------------------------------------
// 
//   Module	      : ClearSystemLog.cs
//
//   Description  : Implements clearing of the System Log.
// ------------------------------------------------------------------------------

using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{

    /// <summary>
    /// ClearSystemLog will flush the SystemChangeLog table when called.
    /// </summary>
    class ClearSystemLog : Command
    {

        /// <summary>
        /// The DELETE has no WHERE clause, so it removes every row in SystemChangeLog.
        /// </summary>
        const string SQL = "DELETE FROM SystemChangeLog";

        public ClearSystemLog(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The command takes no parameters from the message, so its view name is read from offset
        /// 0.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 0;
        }

        /// <summary>
        /// recordsAffected is the row count returned by ExecuteNonQuery, and it is 0 when the table
        /// is already empty. No view is opened, so viewNumber keeps its default.
        /// </summary>
        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command =
                new SqlCeCommand(SQL, DataStore.Connection))
            {
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
