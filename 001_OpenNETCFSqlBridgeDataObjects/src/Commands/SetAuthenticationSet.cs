/*
 * Marks one WiFiAuthentication row as selected. The row index comes from a 16-bit value in the
 * request bytes, and a two-byte Authentication record is read from the memory-mapped view. An
 * UPDATE then sets Selected to 1 where [Index] equals that value.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    public class SetAuthenticationSet : Command 
    {
        /// <summary>
        /// AuthenticationNumber is a UInt16 at bytes 4..5, so the view-name offset returned below
        /// is 6.
        /// </summary>
        private const int AUTHENTICATION_NUMBER_OFFSET = 4;
        private const string UPDATE_SQL = @"UPDATE    WiFiAuthentication 
SET       Selected = 1 
WHERE     ([Index] = {0}) ";

        public SetAuthenticationSet(Message msg)
            : base(msg.MessageBytes) 
        {

        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            return 6; 
        }

        private UInt16 AuthenticationNumber 
        { 
            get { return BitConverter.ToUInt16(this.MessageBytes, AUTHENTICATION_NUMBER_OFFSET); }
        }

        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();
            OpenNETCF.IO.MemoryMappedFile file;
            rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

            byte[] data = new byte[2];
            file.Read(data, 0, data.Length);
            OpenNETCF.SqlBridge.DataObjects.Entities.Authentication authentication = OpenNETCF.SqlBridge.DataObjects.Entities.Authentication.Deserialize(data);
            string sql = String.Empty;

            sql = string.Format(UPDATE_SQL, AuthenticationNumber, authentication.selected);  

            using (SqlCeCommand selectCommand = new SqlCeCommand(sql, DataStore.Connection))
            {
                // ExecuteNonQuery returns the number of updated rows: 0 when no row has that
                // index, or more than 1 if several rows share it.
                rVal.recordsAffected = selectCommand.ExecuteNonQuery();
            }

            return rVal;
        }

        #endregion
    }
}
