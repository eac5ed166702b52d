/*
 * Reads every row of the ErrorLog table and streams each one into a memory-mapped view as a
 * serialized ErrorLog entity. Process opens an insensitive result set and gets the view named by
 * the command's ViewName from ViewManager. For each row it maps nulls to defaults, serializes the
 * entity, appends the bytes to the view and counts the row in recordsAffected. GetViewNameOffset
 * supplies 8 as this command's view-name offset.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.Win32;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetErrorLog : Command
    {
        #region Constants
        /// <summary>
        /// The query is fixed, with no filter or ordering, so rows arrive in whatever order the
        /// engine returns them; column names containing spaces must stay bracketed.
        /// </summary>
        private const string SQL = "SELECT " +
                "[Time Stamp], " +
                "[Bank Number], " +
                "[Weld File Number], " +
                "[Sequence State], " +
                "[Error Type], " +
                "[Error Blob] " +
                "FROM   ErrorLog ";
        #endregion

        public GetErrorLog(Message msg)
            : base(msg.MessageBytes)
        {
        }
        
        public override int GetViewNameOffset()
        {
            return 8;
        }
        
        public override ProcessResult Process()
        {
            ProcessResult output = new ProcessResult();

            // String.Format with no arguments returns SQL unchanged only while it holds no braces;
            // adding a literal brace to the query would throw FormatException.
            using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL), DataStore.Connection))
            {
                // Execute the command
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile file;

                    // Get the view
                    output.viewNumber = ViewManager.GetView(ViewName, out file);

                    // Iterate over the records
                    object val;
                    // Records are written end to end with no count or separator, so the number
                    // written is reported only through output.recordsAffected.
                    while (rs.Read())
                    {
                        // Create a new Entity
                        ErrorLog item = new ErrorLog();
                    
                        // Fill the entity
                        val = rs["Time Stamp"];
                        // A null timestamp becomes a default SystemTime and null numbers become 0
                        // or an empty string, so a row with nulls is still written rather than
                        // skipped.
                        item.TimeStamp = (val is DBNull) ? new SystemTime() : SystemTime.FromDateTime((DateTime)val);
                        val = rs["Bank Number"];
                        // Convert.ToInt16 throws OverflowException for a stored value outside
                        // -32768..32767, which ends the whole read.
                        item.BankNumber = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["Weld File Number"];
                        item.WeldFileNumber = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["Sequence State"];
                        item.SequenceState = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["Error Type"];
                        item.ErrorType = (val is DBNull) ? (short)0 : Convert.ToInt16(val);
                        val = rs["Error Blob"];
                        item.ErrorBlob = (val is DBNull) ? string.Empty : Convert.ToString(val);
                        
                        // Serialize 
                        byte[] data = item.Serialize();

                        // Write to File
                        file.Write(data, 0, data.Length);

                        output.recordsAffected++;
                    }
                    rs.Close();
                }
            }

            return output;
        }
    }
}
