/*
 * Reads only the RetractStart column of the WeldList row that matches a bank number and weld
 * number, taken as 32-bit values from message bytes 4 and 8. It writes the value as a serialized
 * WeldListRetractStart into the memory-mapped view whose name starts at byte 12. The message
 * layout is the same as GetWeldList's. With no matching row, it returns recordsAffected 0 before
 * any view is opened.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Gets the retract start setting of a weld list entry
    /// </summary>
    public class GetWeldListRetractStart : Command
    {
        private const int BANK_NUMBER_ID_OFFSET2 = 4;
        private const int WELD_NUMBER_OFFSET2 = 8;
        private const string SEQ_STATE_ID_SQL2 = @"SELECT RetractStart FROM   WeldList WHERE  [Bank Number ID] = {0} AND    Weld_Number = {1}";

        public GetWeldListRetractStart(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Gets the view name offset.
        /// </summary>
        /// <returns></returns>
        public override int GetViewNameOffset()
        {
            // The bank number (bytes 4 to 7) and weld number (bytes 8 to 11) come first, so the
            // view name starts at byte 12.
            return 12;
        }

        private int BankNumberID2
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, BANK_NUMBER_ID_OFFSET2);
            }
        }

        private int WeldNumber2
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET2);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();
            Entities.WeldListRetractStart data = new Entities.WeldListRetractStart();
            object val = null;

            using (SqlCeCommand command = new SqlCeCommand(string.Format(SEQ_STATE_ID_SQL2, this.BankNumberID2, this.WeldNumber2), DataStore.Connection))
            {
                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // If several rows match, only the first is read.
                    if (!rs.Read())
                    {
                        res.recordsAffected = 0;
                        return res;
                    }                    

                    val = rs["RetractStart"];
                    // NULL becomes 0. Convert.ToInt16 throws OverflowException for a stored value
                    // outside the short range.
                    data.RetractStart = (val is DBNull
                        ? data.RetractStart = 0
                        : Convert.ToInt16(val));

                    // The view is looked up only after a row was found, so a miss leaves
                    // viewNumber at its default.
                    MemoryMappedFile mmf;
                    res.viewNumber = ViewManager.GetView(this.ViewName, out mmf);

                    byte[] buff = data.Serialize();
                    mmf.Write(buff, 0, buff.Length);

                    res.recordsAffected++;

                    rs.Close();
                }
            }
            return res;
        }
    }
}
