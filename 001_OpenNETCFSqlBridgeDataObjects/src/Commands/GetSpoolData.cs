/*
 * Fetches the wire-spool rows that match a bank number and spool ID taken from the incoming
 * message. Each match is turned into a SpoolData record, serialized, written and flushed into a
 * memory-mapped view from ViewManager. The two keys are decoded from fixed message offsets, bound
 * as query parameters, and the result reports the view number and the number of records.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetSpoolData : Command
    {
        /// <summary>
        /// The bank number occupies bytes 4 and 5 and the spool ID bytes 6 and 7, which is why the
        /// view-name offset is 8.
        /// </summary>
        const int c_bankOffset = 4;
        const int c_spoolIDOffset = 6;


        const string SQL =
            @"SELECT     SpoolID, BankNumber, SpoolWeight, InchesUsed, PoundsUsed, PoundsRemaining, " +
            @"           NewSpoolDate, WireLowWarningLevelPounds " +
            @"FROM       WireSpoolData " +
            @"WHERE      (BankNumber = @bankID AND SpoolID = @spoolID)";

        public GetSpoolData(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        /// <summary>
        /// Decoded from MessageBytes in the platform's byte order. For example, bytes 02 00 at
        /// offsets 4 and 5 give bank 2 on a little-endian device.
        /// </summary>
        Int16 BankID
        {
            get { return BitConverter.ToInt16(MessageBytes, c_bankOffset); }
        }

        /// <summary>
        /// Read from bytes 6 and 7; the message must be at least 8 bytes long or BitConverter
        /// throws.
        /// </summary>
        Int16 SpoolIDD
        {
            get { return BitConverter.ToInt16(MessageBytes, c_spoolIDOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mmFile;
            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@bankID", BankID);
                // Both keys must match, so the query returns zero rows, one row, or several rows
                // only if the table holds duplicates.
                command.Parameters.AddWithValue("@spoolID", SpoolIDD);

                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Get the view number to use (also creates the view if it does not already exist).
                    result.viewNumber = ViewManager.GetView(this.ViewName, out mmFile);

                    // iterate over each row the query returned
                    while (resultSet.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.SpoolData dataObj = new OpenNETCF.SqlBridge.DataObjects.Entities.SpoolData();

                        // This value is replaced below by the BankNumber column. Because the WHERE
                        // clause requires equality, a matching row carries the same number.
                        dataObj.BankID = BankID;

                        object value = resultSet["SpoolID"];
                        dataObj.SpoolID = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["BankNumber"];
                        dataObj.BankID = (value is DBNull ? (Int16)0 : Convert.ToInt16(value));
                        value = resultSet["SpoolWeight"];
                        dataObj.SpoolWeight = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["InchesUsed"];
                        // InchesUsed is the only 32-bit field; NULL becomes 0 and negative values
                        // throw OverflowException.
                        dataObj.InchesUsed = (value is DBNull ? 0 : Convert.ToUInt32(value));
                        value = resultSet["PoundsUsed"];
                        dataObj.PoundsUsed = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["PoundsRemaining"];
                        dataObj.PoundsRemaining = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));
                        value = resultSet["NewSpoolDate"];
                        // A NULL date becomes a SystemTime from its parameterless constructor. A
                        // non-null value is cast straight to DateTime, so the column must hold a
                        // date type.
                        dataObj.NewSpool = (value is DBNull ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)value));
                        value = resultSet["WireLowWarningLevelPounds"];
                        dataObj.WireLowWarningLevelPounds = (value is DBNull ? (UInt16)0 : Convert.ToUInt16(value));

                        byte[] buffer = dataObj.Serialize();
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
