/*
 * Sets [Bank Number ID] on every WeldList row whose Weld_Number is greater than 8. The bank number
 * comes from a 2-byte BankNumberChange record read from the request's memory-mapped view. The same
 * number is returned as result.newId, and recordsAffected holds the count of updated rows.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankNumberChange : Command 
    {
        /// <summary>
        /// The comparison is strict: weld 8 keeps its bank, and weld 9 and every higher-numbered
        /// weld get the new one.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE       WeldList " +
			                               "SET          [Bank Number ID] = {0} " +
			                                "WHERE        (WeldList.Weld_Number > 8)";

        private const int BANK_NUMBER_ID_OFFSET = 4;

        public SetBankNumberChange(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Offset 6 is the first byte after a 2-byte field at offset 4.
            return 6;
        }
        
        private Int16 BankNumber
        {
            get
            {
                return BitConverter.ToInt16(this.MessageBytes, BANK_NUMBER_ID_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile vw;

            result.viewNumber = ViewManager.GetView(ViewName, out vw);

            byte[] msg = new byte[2];

            // This 2-byte read is the whole input to BankNumberChange.Deserialize.
            vw.Read(msg, 0, msg.Length);

            // Get bank number
            BankNumberChange bankNumberChange = BankNumberChange.Deserialize(msg);
            string sql = string.Empty;            
            sql = string.Format(UPDATE_SQL,  bankNumberChange.BankNumber);
            // newId is set before the update runs, so it carries the requested bank number even
            // when no row matched.
            result.newId = bankNumberChange.BankNumber;
            using (SqlCeCommand command = new SqlCeCommand(sql, DataStore.Connection))
            {
                // The count includes every updated weld above 8; for example, welds 9 through 20
                // existing gives 12.
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
