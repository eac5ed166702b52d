/*
 * Reads a 26-byte AimSettingsInfo record from the memory-mapped view named by the message. Its IP
 * address, mask, gateway, six MAC words and DHCP flag are written into AIMBoardSettings. The
 * UPDATE has no WHERE clause, so every row of that table is set, and recordsAffected equals the
 * table's row count.
 */
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to set the AIM board network settings.
    /// </summary>
    public class SetAimSettingsInfo : Command
    {
        const string UPDATE_SQL = @"UPDATE    AIMBoardSettings SET       IP_ADDR = {0}, MASK = {1}, GATEWAY = {2}, MAC_ID0 = {3},           MAC_ID1 = {4}, MAC_ID2 = {5}, MAC_ID3 = {6}, MAC_ID4 = {7},           MAC_ID5 = {8}, STATIC_DHCP = {9}";

        #region constructors
        /// <summary>
        /// Constructs a new SetAimSettingsInfo object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public SetAimSettingsInfo(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // Deserialize the command
            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // 26 bytes matches AimSettingsInfo.Length: three 4-byte integers at offsets 0, 4 and
            // 8, then seven 2-byte values from offset 12 through 25.
            byte[] buffer = new byte[26];
            file.Read(buffer, 0, buffer.Length);

            AimSettingsInfo info = AimSettingsInfo.Deserialize(buffer);

            string strSQL = string.Empty;
            // Each value is formatted as a plain signed decimal, so an Int32 with its high bit set
            // appears as a negative number in the SQL text.
            strSQL = string.Format(UPDATE_SQL, 
                info.ip_addr,
                info.mask,
                info.gateway,
                info.mac_id0,
                info.mac_id1,
                info.mac_id2,
                info.mac_id3,
                info.mac_id4,
                info.mac_id5,
				info.static_dhcp);


            // Use the data store to do the update
            using (SqlCeCommand updateCmd = new SqlCeCommand(strSQL, DataStore.Connection))
            {
                result.recordsAffected = updateCmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
