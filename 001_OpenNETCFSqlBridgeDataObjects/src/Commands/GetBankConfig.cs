/*
 * Handles a request for one bank configuration record: it reads the record key as a 16-bit integer
 * from the message bytes, queries the BankConfig table with it, and turns each matching row into a
 * BankConfig entity. Each entity is serialized and written into a memory-mapped view obtained from
 * ViewManager. The returned ProcessResult carries the view number and a count of the rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetBankConfig : Command
    {
        private const string SQL = 
            @"SELECT 
                UnitType, 
                ErrorEnable, 
                GunLoadLen, 
                GunLoadWFS, 
                EncoderLock 
              FROM 
                BankConfig 
              WHERE 
                BankConfigID = {0}";

        public GetBankConfig(Message msg) : base(msg.MessageBytes){ }

        /// <summary>
        /// Returns 6, so the view name starts right after the 16-bit key, which takes bytes 4 and
        /// 5.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return c_bankConfigOffset + 2;
        }

        /// <summary>
        /// The key is read again from MessageBytes each time, in the machine's byte order, and the
        /// same value feeds both the query text and every entity written.
        /// </summary>
        private short BankConfigID => BitConverter.ToInt16(MessageBytes, c_bankConfigOffset);

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            using (SqlCeCommand command =
                new SqlCeCommand(string.Format(SQL, BankConfigID),
                DataStore.Connection))
            using (SqlCeResultSet SqlCeResultSet
                = command.ExecuteResultSet(
                ResultSetOptions.Insensitive))
            {
                OpenNETCF.IO.MemoryMappedFile ViewAccess;
                result.viewNumber = ViewManager.GetView(ViewName, out ViewAccess);
                // If no row matches, recordsAffected stays 0 and nothing is written, but the view
                // number is still returned.
                while (SqlCeResultSet.Read())
                {
                    BankConfig config = new BankConfig();
                    config.BankConfIDent = BankConfigID;
                    object temp = SqlCeResultSet["UnitType"];
                    // A NULL column becomes 0, so whoever reads the view cannot tell a stored 0
                    // from a NULL.
                    config.UnitType = (temp is DBNull) ? (UInt16)0 : Convert.ToUInt16(temp);
                    temp = SqlCeResultSet["ErrorEnable"];
                    config.ErrorEnable = (temp is DBNull) ? (UInt16)0 : Convert.ToUInt16(temp);
                    temp = SqlCeResultSet["GunLoadLen"];
                    config.GunLoadLength = (temp is DBNull) ? (UInt16)0 : Convert.ToUInt16(temp);
                    temp = SqlCeResultSet["GunLoadWFS"];
                    config.GunLoadWFS = (temp is DBNull) ? (UInt16)0 : Convert.ToUInt16(temp);
                    temp = SqlCeResultSet["EncoderLock"];
                    config.EncoderLock = (temp is DBNull) ? (UInt16)0 : Convert.ToUInt16(temp);
                    byte[] data = config.Serialize();
                    ViewAccess.Write(data, 0, data.Length);
                    ViewAccess.Flush();
                    result.recordsAffected++;
                }
                SqlCeResultSet.Close();
                return result;
            }
        }

        /// <summary>
        /// Byte offset of the key within the message; both GetViewNameOffset and BankConfigID are
        /// computed from it.
        /// </summary>
        const int c_bankConfigOffset = 4;
    }
}
