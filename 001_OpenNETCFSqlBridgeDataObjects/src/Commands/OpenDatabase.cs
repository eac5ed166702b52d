/*
 * Opens the database connection named in the incoming message and, if that succeeds, repairs the
 * database. Success is reported as recordsAffected 1 and any failure as 0. No memory-mapped view
 * is used, so GetViewNameOffset is unsupported.
 */
using System;
using System.Text;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// A command to open the database connection and repair the database.
    /// </summary>
    public class OpenDatabase : Command
    {
        const int c_nameOffset = 4;

        public string DBName
        {
            get
            { 
                // Everything from byte 4 to the end of the message is decoded as UTF-16
                // little-endian text, and trailing NUL characters are dropped. So a name followed
                // by zero bytes comes back as just the name.
                string theName = Encoding.Unicode.GetString(this.MessageBytes, c_nameOffset, this.MessageBytes.Length - c_nameOffset);
                return theName.TrimEnd('\0');
            }
        }

        #region constructors
        /// <summary>
        /// Constructs a new OpenDatabase object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public OpenDatabase(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset() { throw new NotSupportedException(); }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            result.recordsAffected = 0;
            try
            {
                if (DataStore.OpenConnection(DBName))
                {
                    // If the connection opens correctly, return 1
                    result.recordsAffected = 1;

                    DataStore.RepairDatabase();

                    return result;
                }
            }
            catch
            {
                // An exception from either OpenConnection or RepairDatabase lands here and reports
                // 0, even when the open itself had succeeded.
                result.recordsAffected = 0;
                return result;
            }

            return result;
        }
    }
}
