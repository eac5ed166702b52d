/*
 * Looks up one BankConfig row by an Int16 ID read from the incoming message and copies five of its
 * columns into a memory-mapped view. Process binds the ID to the query and opens the result set.
 * It then asks ViewManager for the view and serializes each returned row as a BankConfigTwo
 * record, writing and flushing after every row. The returned result carries the view number and
 * the count of records written.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetBankConfigBankTwo : Command
    {
        const int c_bankConfigOffset = 4;


        const string SQL =
            @"SELECT UnitType, ErrorEnable, GunLoadLen, GunLoadWFS, EncoderLock " +
            @"FROM   BankConfig " +
            @"WHERE  BankConfigID = @bankConfigID";

        public GetBankConfigBankTwo(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// 6 is the first byte after the Int16 config ID held at offsets 4 and 5.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Decoded from MessageBytes in the platform's byte order on every read. For example, bytes
        /// 03 00 at offsets 4 and 5 give 3 on a little-endian device. A message shorter than 6
        /// bytes makes BitConverter throw.
        /// </summary>
        Int16 BankConfigID
        {
            get { return BitConverter.ToInt16(MessageBytes, c_bankConfigOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mmFile;
            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@bankConfigID", BankConfigID);

                // The query runs before GetView, so if ExecuteResultSet throws, this call never
                // requests a view.
                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Get the view number to use (also creates the view if it does not already exist).
                    result.viewNumber = ViewManager.GetView(this.ViewName, out mmFile);

                    // iterate over each row the query returned
                    while (resultSet.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.BankConfigTwo dataObj = new OpenNETCF.SqlBridge.DataObjects.Entities.BankConfigTwo();

                        // The ID is copied from the message because the query does not select the
                        // BankConfigID column.
                        dataObj.BankConfIDent = BankConfigID;

                        object value = resultSet["UnitType"];
                        // A NULL column becomes 0. Convert.ToUInt16 throws OverflowException for
                        // negative values or values above 65535, which ends the loop after earlier
                        // rows are already written.
                        dataObj.UnitType = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["ErrorEnable"];
                        dataObj.ErrorEnable = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["GunLoadLen"];
                        dataObj.GunLoadLength = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["GunLoadWFS"];
                        dataObj.GunLoadWFS = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["EncoderLock"];
                        dataObj.EncoderLock = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));

                        byte[] buffer = dataObj.Serialize();
                        // Each row is written with its own Write call, in the order the rows are
                        // read, and flushed straight away.
                        mmFile.Write(buffer, 0, buffer.Length);
                        mmFile.Flush();
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }
    }
}
