/*
 * Writes every WireSize row, ordered by Wire Size ID, into a memory-mapped view as serialized
 * WireSize records, and returns the view number and the count of rows written.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWireSize : Command
    {
        #region SQL

        private const string SQL = "SELECT "
            + "[Size TAG], "
            + "[Wire Size ID] "
            + "FROM " 
            + "WireSize "
            + "ORDER BY [Wire Size ID]";

        #endregion

        public GetWireSize(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            // No parameter is read from the message bytes, so the offset is 4, not the 6 or 8 used
            // by commands that place a field at offset 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile map;
                pr.viewNumber = ViewManager.GetView(ViewName, out map);
                while(rs.Read())
                {
                    WireSize ws = new WireSize();
                    object obj;
                    
                    obj = rs["Size TAG"];
                    // A NULL tag becomes an empty string.
                    ws.Name = obj is DBNull ? string.Empty : obj.ToString();
                    
                    obj = rs["Wire Size ID"];
                    // Convert.ToByte throws OverflowException for IDs outside 0 to 255, so every
                    // Wire Size ID must fit in a byte.
                    ws.WireSizeID = obj is DBNull ? (byte)0 : Convert.ToByte(obj);


                    byte[] data = ws.Serialize();
                    map.Write(data, 0, data.Length);
                    map.Flush();
                    pr.recordsAffected++;
                }
                rs.Close();
            }

            return pr;    
        }
    }
}
