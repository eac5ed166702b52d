/*
 * Reads the AIM board network settings from the AIMBoardSettings table and writes them into the
 * view named in the request, one AimSettingsInfo record per row. The request carries no selector,
 * so every row of the table is sent. Process opens the view before reading, then writes and
 * flushes each serialized record in turn. It counts the records in recordsAffected so the caller
 * knows how many to read back.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to get the AIM board network settings: one AimSettingsInfo record per row of
    /// AIMBoardSettings, the record SetAimSettingsInfo reads back.
    /// </summary>
    public class GetAimSettingsInfo : Command
    {
        const string SQL = @"SELECT    IP_ADDR, MASK, GATEWAY, MAC_ID0, MAC_ID1, MAC_ID2, MAC_ID3, MAC_ID4, MAC_ID5, STATIC_DHCP FROM      AIMBoardSettings";

        public GetAimSettingsInfo(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // No fields follow the command. The view name starts at byte 4, after the two-byte
            // command identifier and two further bytes.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                // The view is opened before the first row, so an empty table still returns its
                // view number, with recordsAffected 0.
                result.viewNumber = ViewManager.GetView(ViewName, out file);

                while (rs.Read())
                {
                    AimSettingsInfo info = new AimSettingsInfo();
                    object o;

                    // Null columns are sent as 0.
                    o = rs["IP_ADDR"];
                    // Convert.ToInt32 throws on a value out of range. The service catches that and
                    // answers the whole command with recordsAffected -1, not a partial count.
                    info.ip_addr = o is DBNull ? 0 : Convert.ToInt32(o);
                    o = rs["MASK"];
                    info.mask = o is DBNull ? 0 : Convert.ToInt32(o);
                    o = rs["GATEWAY"];
                    info.gateway = o is DBNull ? 0 : Convert.ToInt32(o);
                    o = rs["MAC_ID0"];
                    // The MAC bytes and the DHCP flag are sent as Int16. A stored value above
                    // 32767, such as 40000, overflows and fails the command the same way.
                    info.mac_id0 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["MAC_ID1"];
                    info.mac_id1 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["MAC_ID2"];
                    info.mac_id2 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["MAC_ID3"];
                    info.mac_id3 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["MAC_ID4"];
                    info.mac_id4 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["MAC_ID5"];
                    info.mac_id5 = o is DBNull ? (short)0 : Convert.ToInt16(o);
                    o = rs["STATIC_DHCP"];
                    info.static_dhcp = o is DBNull ? (short)0 : Convert.ToInt16(o);

                    byte[] data = info.Serialize();
                    file.Write(data, 0, data.Length);
                    file.Flush();
                    result.recordsAffected++;
                }
                rs.Close();
            }

            return result;
        }
    }
}
