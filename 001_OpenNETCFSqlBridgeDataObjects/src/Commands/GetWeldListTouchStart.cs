/*
 * Lists each weld number in one bank together with its RetractStart value. Process reads the bank
 * ID from the request and selects the matching WeldList rows. It writes each row to the view from
 * ViewManager as a serialized WeldListTouchStart record and returns the view number and row count.
 */
using System;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldListTouchStart : Command
    {
        /// <summary>
        /// The Int32 bank ID fills message bytes 4 to 7, and offset 8 follows it.
        /// </summary>
        const int BANK_NUMBER_ID_OFFSET = 4;

        const string SQL =
            "SELECT     Weld_Number, RetractStart " +
            "FROM       WeldList " +
            "WHERE     ([Bank Number ID] = {0}) ";

        public GetWeldListTouchStart(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset() { return 8; }

        private Int32 BankNumberID
        {
            // On a little-endian device the bytes 03 00 00 00 give 3, which selects rows with Bank
            // Number ID = 3.
            get { return BitConverter.ToInt32(MessageBytes, BANK_NUMBER_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, BankNumberID), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                results.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    WeldListTouchStart wlts = new WeldListTouchStart();
                    object value;
                    value = rs["Weld_Number"];
                    wlts.WeldNumber = value is DBNull ? (Int16)0 : Convert.ToInt16(value);
                    value = rs["RetractStart"];
                    // RetractStart is stored as WeldFileTouchStart, and DBNull becomes 0 for both
                    // fields.
                    wlts.WeldFileTouchStart = value is DBNull ? (Int16)0 : Convert.ToInt16(value);

                    byte[] buff = wlts.Serialize();

                    file.Write(buff, 0, buff.Length);
                    file.Flush();

                    results.recordsAffected++;
                }
                rs.Close();
            }
            return results;
        }
    }
}
