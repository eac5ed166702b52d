/*
 * Sets Selected to 0 on every RobotMfg row whose MfgID differs from a 16-bit manufacturer number
 * taken from bytes 4–5 of the request. This statement never touches the row whose MfgID matches,
 * so that row keeps its current Selected value. A 2-byte RobotMfg record is read from the
 * request's view and deserialized before the update. recordsAffected counts the rows that were
 * cleared.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetRobotMfg : Command 
    {
        private const string UPDATE_SQL = "UPDATE    RobotMfg " +
			                           "SET       Selected = 0 " +
			                            "WHERE     (MfgID <> {0}) ";

        private const int ROBOT_MFG_NUMBER_OFFSET = 4;

        public SetRobotMfg(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Offset 6 is the first byte after the 2-byte manufacturer number at offset 4.
            return 6;
        }
        
        private UInt16 RobotMfgNumber
        {
            get
            {
                // BitConverter uses the device's byte order; on a little-endian device, bytes 03
                // 00 give 3.
                return BitConverter.ToUInt16(this.MessageBytes, ROBOT_MFG_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile vw;

            result.viewNumber = ViewManager.GetView(ViewName, out vw);

            byte[] msg = new byte[2];

            // This 2-byte read is the whole input to RobotMfg.Deserialize.
            vw.Read(msg, 0, msg.Length);

            RobotMfg robotMfg = RobotMfg.Deserialize(msg);
            string sql = string.Empty;            
            sql = string.Format(UPDATE_SQL,  this.RobotMfgNumber, robotMfg.selected);
            using (SqlCeCommand command = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
