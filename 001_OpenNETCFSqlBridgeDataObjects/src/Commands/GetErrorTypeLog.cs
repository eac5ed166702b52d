/*
 * Copies every ErrorLog row with one error type into a memory-mapped view. The error type is the
 * Int16 at byte 4 of the message. The query selects six columns, and each row fills an ErrorLog
 * entity with NULLs replaced by defaults. The entity is serialized and appended to the view that
 * ViewManager resolves from the message. The ProcessResult returns the view number and the number
 * of entries written.
 */
using System;

using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetErrorTypeLog : Command
    {
        /// <summary>
        /// The error type is placed inside single quotes, so it reaches the query as a text
        /// literal, for example '5' for type 5.
        /// </summary>
        private const string SQL = @"SELECT [Time Stamp], [Bank Number], [Weld File Number], [Sequence State], [Error Type], [Error Blob] FROM   ErrorLog WHERE  [Error Type] = '{0}'";
        /// <summary>
        /// The Int16 error type takes bytes 4 and 5 of MessageBytes.
        /// </summary>
        private const int c_errorTypeOffset = 4;
        public GetErrorTypeLog(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Byte 6 is the first byte after the two-byte error type.
            return 6;
        }

        /// <summary>
        /// The value is read again from MessageBytes each time the property is accessed.
        /// </summary>
        public short ErrorType
        {
            get
            {
                return BitConverter.ToInt16(MessageBytes, c_errorTypeOffset);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(String.Format(GetErrorTypeLog.SQL,ErrorType), DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Sensitive))
            {
                // get the view
                OpenNETCF.IO.MemoryMappedFile view;
                // The view is resolved once, before any rows are read, and every entry is appended
                // to it.
                result.viewNumber = ViewManager.GetView(ViewName, out view);

                // iterate the result set
                while (rs.Read())
                {
                    // create a pq entity
                    ErrorLog ErrorLog = new ErrorLog();
                    
                    // populate the entity
                    object objValue = rs["Time Stamp"];
                    // A NULL time stamp becomes a default SystemTime, and any other value must be
                    // a DateTime or the cast throws InvalidCastException.
                    ErrorLog.TimeStamp = (objValue is DBNull) ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)objValue);
                    objValue = rs["Bank Number"];
                    // A NULL in this column or in the three Int16 columns below becomes 0, and
                    // values outside the Int16 range throw OverflowException.
                    ErrorLog.BankNumber = (objValue is DBNull) ? Convert.ToInt16(0) : Convert.ToInt16(objValue);
                    objValue = rs["Weld File Number"];
                    ErrorLog.WeldFileNumber = (objValue is DBNull) ? Convert.ToInt16(0) : Convert.ToInt16(objValue);
                    objValue = rs["Sequence State"];
                    ErrorLog.SequenceState = (objValue is DBNull) ? Convert.ToInt16(0) : Convert.ToInt16(objValue);
                    objValue = rs["Error Type"];
                    ErrorLog.ErrorType = (objValue is DBNull) ? Convert.ToInt16(0) : Convert.ToInt16(objValue);
                    objValue = rs["Error Blob"];
                    // A NULL blob becomes an empty string, and any other value is converted with
                    // Convert.ToString.
                    ErrorLog.ErrorBlob = (objValue is DBNull) ? string.Empty : Convert.ToString(objValue);

                    // serialize it
                    byte[] data = ErrorLog.Serialize();

                    // append it to the view
                    view.Write(data, 0, data.Length);

                    // increment the count
                    result.recordsAffected++;
                }

                rs.Close();

                // recordsAffected equals the number of entries appended, and it is 0 when nothing
                // matches.
                return result;
            }
        }
    }
}
