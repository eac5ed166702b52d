/*
 * Answers a request for custom program records. It takes a visibility flag from the request bytes
 * and selects the matching Combinations rows whose ComboID is above 6999. Each row is serialized
 * as an AllCustomPrograms entry and streamed into the memory-mapped view that ViewManager.GetView
 * returns. The ProcessResult carries that view number and the count of rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    public class GetAllCustomPrograms : Command 
    {
        /// <summary>
        /// Byte offset of the 32-bit visibility value in MessageBytes. It spans bytes 4..7, which
        /// is why GetViewNameOffset returns 8, the first byte after it.
        /// </summary>
        private const int VISIBLE_OFFSET = 4;
        private const string SQL = @"SELECT        ComboID, Visible, Date, ShortDescription, Author, LongDescription
FROM          Combinations
WHERE         (ComboID > 6999) AND 
               (Visible = {0})";
        
        public GetAllCustomPrograms(Message msg)
            : base(msg.MessageBytes) 
        {
        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            return 8; 
        }

        /// <summary>
        /// Read in machine byte order and substituted directly into the query text, so a value of 1
        /// yields the filter (Visible = 1).
        /// </summary>
        private int visible { get { return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET); } }

        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();
            // The using blocks dispose the command and result set even when a column conversion
            // throws partway through. The insensitive result set works on a static copy of the
            // selected rows.
            using (SqlCeCommand selectCommand = new SqlCeCommand(String.Format(SQL, visible), DataStore.Connection))
            using (SqlCeResultSet resultSet = selectCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

                // Entries are appended to the view one after another, with a flush after each.
                // With no matching rows the view is still fetched and recordsAffected stays 0.
                while (resultSet.Read())
                {
                    AllCustomPrograms entry = new AllCustomPrograms();

                    object tmp;
                    tmp = resultSet["ComboID"];
                    // Null columns become zero or an empty string. A ComboID outside the Int16
                    // range makes Convert.ToInt16 throw OverflowException.
                    entry.ComboId = tmp is DBNull ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["Visible"];
                    entry.Visibile = tmp is DBNull ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["Author"];
                    entry.Author = tmp is DBNull ? String.Empty : tmp.ToString();

                    tmp = resultSet["Date"];
                    entry.TimeStamp = tmp is DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)tmp);

                    tmp = resultSet["ShortDescription"];
                    entry.ShortName = tmp is DBNull ? String.Empty : tmp.ToString();

                    tmp = resultSet["LongDescription"];
                    entry.LongDescriptionBlob = tmp is DBNull ? String.Empty : Convert.ToString(tmp);

                    byte[] data = entry.Serialize();
                    file.Write(data, 0, data.Length);
                    file.Flush();
                    rVal.recordsAffected++;
                }
                resultSet.Close();

                return rVal;
            }
        }

        #endregion
    }
}
