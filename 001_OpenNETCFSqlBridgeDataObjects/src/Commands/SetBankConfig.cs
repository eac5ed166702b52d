/*
 * Saves one bank configuration record passed in through a shared memory view. The message names
 * the view, and the first 12 bytes of that view are decoded into a BankConfig. The record's
 * identifier chooses the path: -1 inserts a new row under the next free ID, and any other value
 * updates the row with that ID. The result carries the view number, the ID used and the number of
 * rows changed.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetBankConfig : Command
    {
        private const int c_bankConfigOffset = 4;

        public SetBankConfig(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Two-byte value at offset 4, just ahead of the view name at offset 6, read in host byte
        /// order.
        /// </summary>
        private short BankConfigID
        {
            get
            {
                return BitConverter.ToInt16(MessageBytes, c_bankConfigOffset);
            }
        }


        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile memFile = null;

            // create a new view 
            result.viewNumber = ViewManager.GetView(ViewName, out memFile);

            // access primary data from view
            byte[] bytes = new byte[12];
            // Exactly 12 bytes are read from the start of the view, the size handed to
            // BankConfig.Deserialize. The view holds the record to be saved, so it is read before
            // any SQL runs.
            memFile.Read(bytes, 0, bytes.Length);
            BankConfig item = BankConfig.Deserialize(bytes);

            string updateSql = "";

            if (item.BankConfIDent == -1)
            {
                // get unit number
                SqlCeCommand cmd = new SqlCeCommand(LAST_ID, DataStore.Connection);

                short id;
                try
                {
                    // On an empty table MAX returns DBNull, taken as 0, so the first new ID is 1.
                    // The increment overflows once MAX reaches short.MaxValue.
                    object max = cmd.ExecuteScalar();
                    id = max is DBNull ? (short)0 : Convert.ToInt16(max);
                }
                finally
                {
                    cmd?.Dispose();
                }

                // For example, a table whose highest ID is 7 gives the new row the ID 8.
                id++;

                updateSql = INSERT_SQL;
                result.newId = id;
            }
            else
            {
                updateSql = UPDATE_SQL;
                // The supplied ID is reported back unchanged. If no row has that ID, the update
                // changes nothing and recordsAffected is 0.
                result.newId = item.BankConfIDent;
            }

            // execute
            SqlCeCommand command = new SqlCeCommand(updateSql, DataStore.Connection);
            try
            {
                // INSERT_SQL and UPDATE_SQL use the same six parameter names, so this one
                // parameter set serves whichever statement was chosen.
                command.Parameters.AddWithValue("@bankConfigId", result.newId);
                command.Parameters.AddWithValue("@unitType", item.UnitType);
                command.Parameters.AddWithValue("@errorEnable", item.ErrorEnable);
                command.Parameters.AddWithValue("@gunLoadLen", item.GunLoadLength);
                command.Parameters.AddWithValue("@gunLoadWFS", item.GunLoadWFS);
                command.Parameters.AddWithValue("@encoderLock", item.EncoderLock);
                result.recordsAffected = command.ExecuteNonQuery();
            }
            finally
            {
                command?.Dispose();
            }

            return result;
        }


        private const string INSERT_SQL = "INSERT INTO BankConfig (BankConfigID, UnitType, ErrorEnable, GunLoadLen, GunLoadWFS, " +
            "            EncoderLock) VALUES " +
            "     (@bankConfigId, @unitType, @errorEnable, @gunLoadLen, @gunLoadWFS, @encoderLock)";


        private const string UPDATE_SQL = "UPDATE BankConfig SET " +
            "   UnitType = @unitType, ErrorEnable = @errorEnable, GunLoadLen = @gunLoadLen, GunLoadWFS = @gunLoadWFS, " +
            "       EncoderLock = @encoderLock WHERE  BankConfigID = @bankConfigId";

        private const string LAST_ID = "SELECT MAX(BankConfigID) FROM      BankConfig";
    }
}
