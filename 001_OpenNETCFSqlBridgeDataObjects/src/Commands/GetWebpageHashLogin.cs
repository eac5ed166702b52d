/*
 * Looks up the Hash column for a PIN code carried in the message and copies each matching hash
 * into a memory-mapped view. Process reads the PIN from the message, runs the query and gets the
 * view through ViewManager. It then serializes one WebpageHashLogin record per row, writes the
 * records back to back, flushes after each one and counts them in recordsAffected.
 */
using System;

using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWebpageHashLogin : Command
    {
        private const int USER_PW_OFFSET = 4;

        public GetWebpageHashLogin(Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            return USER_PW_OFFSET + sizeof(int); // COMMAND + INT userPW
        }

        private int UserPW
        {
            get { return BitConverter.ToInt32(MessageBytes, USER_PW_OFFSET); }
        }
        const string SQL = "SELECT        Hash "+
                           "FROM          AuthenticationLookup "+
                           "WHERE        (PinCode = {0}) ";

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // A PIN of 1234 gives WHERE (PinCode = 1234).
            string pSql = string.Format(SQL, UserPW);
            using (SqlCeCommand rsCommand = new SqlCeCommand(pSql, DataStore.Connection))
            using (SqlCeResultSet rs = rsCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // get view number and connect to MMF
                MemoryMappedFile dataFile;
                // The view is taken before any row is read, so viewNumber is set even when no row
                // matches and nothing is written.
                result.viewNumber = ViewManager.GetView(ViewName, out dataFile);

                while (rs.Read())
                {
                    WebpageHashLogin item = new WebpageHashLogin();
                    Object hashTest;

                    hashTest = rs["Hash"];
                    // A NULL hash is sent as an empty string instead of calling ToString on
                    // DBNull.
                    item.hash = (hashTest is DBNull) ? string.Empty : hashTest.ToString();

                    byte[] buffer = item.Serialize();
                    dataFile.Write(buffer, 0, buffer.Length);
                    dataFile.Flush();
                    ++result.recordsAffected;
                }
                rs.Close();
            }
            return result;
        }
    }
 }
