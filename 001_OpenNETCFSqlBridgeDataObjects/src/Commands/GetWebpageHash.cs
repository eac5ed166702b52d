/*
 * Reads every authentication hash whose PinCode matches a WebPageAuthentication PIN number. Each
 * hash is written as a WebpageHash entry into the memory-mapped view from ViewManager.GetView, and
 * the ProcessResult counts the entries.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    public class GetWebpageHash : Command 
    {
        private const string SQL = @"SELECT        AuthenticationLookup.Hash 
FROM          AuthenticationLookup INNER JOIN
                WebPageAuthentication ON 
                AuthenticationLookup.PinCode = WebPageAuthentication.PinNumber + 000 ";

        public GetWebpageHash(Message msg)
            : base(msg.MessageBytes) 
        {
        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            // No argument is read from MessageBytes, so 4 is returned, matching GetSystemLog.
            return 4; 
        }

        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();
            // String.Format with no arguments returns the query unchanged, because the query
            // contains no braces.
            using (SqlCeCommand selectCommand = new SqlCeCommand(String.Format(SQL), DataStore.Connection))
            using (SqlCeResultSet resultSet = selectCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

                while (resultSet.Read())
                {
                    WebpageHash entry = new WebpageHash();
                    object tmp;

                    tmp = resultSet["Hash"];
                    // A null hash becomes an empty string. Each hash is also echoed to the debug
                    // output before it is serialized, written and flushed.
                    entry.hash = tmp == DBNull.Value ? String.Empty : tmp.ToString();

                    DebugMessageHere.DebugMsg(String.Format("{0}\r\n", resultSet["Hash"]));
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
