/*
 * Lists the welds of one bank. The bank number is read from the message, and every matching
 * WeldList row becomes a WeldListTagDescAll record. The records are serialized one after another
 * into the command's memory-mapped view. Process returns the view number and the count of rows
 * written; a bank with no welds writes nothing and the count stays 0.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldListTagDescAll : Command
    {
        private const string SQL =
@"SELECT        WeldTAG, Weld_Number, WeldConfigID
FROM          WeldList
WHERE         ([Bank Number ID] = @bankNumberId)";

        /// <summary>
        /// The bank number is a 32-bit integer at bytes 4–7 of the message. The view-name offset of
        /// 8 begins right after it.
        /// </summary>
        private const int BANK_NUMBER_ID_OFFSET = 4;

        public GetWeldListTagDescAll(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private int BankNumberID
        {
            get { return System.BitConverter.ToInt32(this.MessageBytes, BANK_NUMBER_ID_OFFSET); }
        }


        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();

            #region get data from database
            using (var cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // The bank number is bound as a parameter, so the SQL text never changes with the
                // input.
                cmd.Parameters.AddWithValue("@bankNumberId", BankNumberID);
                using (var results = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    MemoryMappedFile viewObject;
                    // The view is acquired once, after the query has run and before any row is
                    // read, and every record goes into it.
                    returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);
                    while (results.Read())
                    {
                        var entity = new WeldListTagDescAll();
                        var val = results["Weld_Number"];
                        // A NULL number or config id becomes 0, and a NULL tag becomes an empty
                        // string. Convert.ToInt16 throws OverflowException for values outside
                        // −32768 to 32767.
                        entity.WeldNumber = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                        val = results["WeldConfigID"];
                        entity.WeldConfigID = (val is System.DBNull) ? (short)0 : System.Convert.ToInt16(val);
                        val = results["WeldTAG"];
                        entity.ShortName = (val is System.DBNull) ? string.Empty : val.ToString();

                        var data = entity.Serialize();
                        viewObject.Write(data, 0, data.Length);
                        viewObject.Flush();

                        // The count matches the number of records written into the view.
                        returnValue.recordsAffected++;
                    }
                    results.Close();
                }
            }
            #endregion

            return returnValue;
        }
    }
}
