/*
 * Writes a burnback time for one bank and combo in BankCombos. The bank and combo numbers come
 * from the message as unsigned 16-bit values at bytes 4-5 and 6-7. The time itself comes from a
 * record in the memory-mapped view returned by ViewManager, and Process deserializes that record
 * before updating the matching row.
 */
using System;
using System.Data.SqlServerCe;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBurnBackTime : Command
    {
        const int BANK_NUMBER_OFFSET = 4;
        const int COMBO_NUMBER_OFFSET = 6;

        public SetBurnBackTime(Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            // This gives 8, the first byte after the combo number.
            return COMBO_NUMBER_OFFSET + sizeof(UInt16); 
        }

        private ushort BankNumber
        {
            get { return BitConverter.ToUInt16(MessageBytes, BANK_NUMBER_OFFSET); }
        }

        private ushort ComboNumber
        {
            get { return BitConverter.ToUInt16(MessageBytes, COMBO_NUMBER_OFFSET); }
        }

        private const string UPDATE_SQL = "UPDATE    BankCombos "+
                                  "SET       BurnbackTime = {2} "+
                                  "WHERE     (BankCombos.BankNumber = {0}) AND "+
                                  "      (BankCombos.ComboNumber = {1})";

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile dataFile;

            // get view number and connect to MMF
            result.viewNumber = ViewManager.GetView(ViewName, out dataFile);

            // Only these 6 bytes are taken from the view as the BurnBackTime record.
            byte[] buffer = new byte[6];
            dataFile.Read(buffer, 0, buffer.Length); // read the data

            // save the data here
            string sql = string.Empty;

            BurnBackTime burnbackTime = BurnBackTime.Deserialize(buffer);
            // Bank 2, combo 3 and a time of 150 give SET BurnbackTime = 150 WHERE BankNumber = 2
            // AND ComboNumber = 3. When no row matches, recordsAffected becomes 0.
            sql = string.Format(UPDATE_SQL, BankNumber, ComboNumber, burnbackTime.BurnBack_Time);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
