/*
 * Reads the authentication and auto-logout enable flags from WebPageAuthentication and writes each
 * row, serialized as a PasswordEnables record, into the memory-mapped view named by the incoming
 * message. The view is opened before any row is read, so the result carries its number even when
 * the table is empty. recordsAffected ends equal to the number of records written.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to return the web page authentication enables.
    /// </summary>
    public class GetPasswordEnables : Command
    {
        const string SQL = @"SELECT        AuthenticationEnable, AutoLogOutEnable FROM          WebPageAuthentication";

        #region constructors
        /// <summary>
        /// Constructs a new GetPasswordEnables object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public GetPasswordEnables(Message msg) : base(msg.MessageBytes) { }
        #endregion

        /// <summary>
        /// This command reads no parameter from the message bytes, so nothing occupies offset 4.
        /// GetProfilePulse keeps its combo number there and returns 6 instead.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            PasswordEnables PasswordEnables;
            String sql = String.Format(SQL);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                result.viewNumber = ViewManager.GetView(ViewName, out file);

                while(rs.Read())
                {
                    PasswordEnables = new PasswordEnables();
                    object data;
                    // AuthenticationEnable
                    data = rs["AuthenticationEnable"];
                    // A NULL column maps to 0. A value outside the Int16 range makes
                    // Convert.ToInt16 throw OverflowException, which ends Process after the
                    // records already written to the view.
                    PasswordEnables.authenticationenable = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // AutoLogOutEnable
                    data = rs["AutoLogOutEnable"];
                    PasswordEnables.autologoutenable = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));


                    // Serialize data object to the view
                    byte[] buffer;
                    buffer = PasswordEnables.Serialize();
                    file.Write(buffer, 0, buffer.Length);
                    file.Flush();

                    // NOTE: This needs to reflect only one command since the caller will increment
                    result.recordsAffected++;
                }

                rs.Close();
            }

            return result;
        }
    }
}
