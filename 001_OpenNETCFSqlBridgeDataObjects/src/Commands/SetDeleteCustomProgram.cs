/*
 * Clears a custom program by nulling the descriptive columns of its Combinations row and setting
 * Visible to 0; the row itself is kept. The combo id comes from the message bytes. Process returns
 * the number of rows updated, which is 0 when no row has that id. No view is opened, so viewNumber
 * keeps its default.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetDeleteCustomProgram : Command
    {
        private const string UPDATE_SQL =
@"UPDATE     Combinations
SET        ShortDescription = NULL, Date = NULL,
            Visible = 0, Author = NULL, LongDescription = NULL
WHERE      (ComboID = @comboId)";

        /// <summary>
        /// The combo id is an unsigned 16-bit value at bytes 4–5 of the message.
        /// </summary>
        private const int COMBO_NUMBER_OFFSET = 4;

        public SetDeleteCustomProgram(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private ushort ComboId
        {
            get { return System.BitConverter.ToUInt16(this.MessageBytes, COMBO_NUMBER_OFFSET); }
        }


        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();
            
            string sql = string.Empty;

            sql = UPDATE_SQL;

            #region update the SQL database
            using (var cmd = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                // The id is widened to int before binding, so the parameter is sent as an integer
                // rather than an unsigned short.
                cmd.Parameters.AddWithValue("@comboId", (int)ComboId);
                returnValue.recordsAffected = cmd.ExecuteNonQuery();
            }
            #endregion

            return returnValue;
        }
    }
}
