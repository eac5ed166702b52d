/*
 * Marks one RobotMfg row as selected. The manufacturer number comes from bytes 4–5 of the message,
 * a two-byte RobotMfg record is read from the named view, and the update's row count is returned
 * with the view number.
 */
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using System;
using System.Diagnostics;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetRobotMfgSet : Command
    {
        const int ROBOT_MFG_NUMBER_OFFSET = 4;
        const string UPDATE_SQL = "UPDATE    RobotMfg " +
                                    "SET       Selected = 1 " +
                                    "WHERE     (MfgID = {0}) ";              

        public SetRobotMfgSet(Message msg)
            : base(msg.MessageBytes)
        {            
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Read at message offset 4 in the machine's byte order; the view name offset returned
        /// above is 6, just past these two bytes.
        /// </summary>
        UInt16 RobotMfgNumber
        {
            get
            {
                return BitConverter.ToUInt16(this.MessageBytes, ROBOT_MFG_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            var result = new ProcessResult();

            MemoryMappedFile view;

            result.viewNumber = ViewManager.GetView(this.ViewName, out view);
            byte[] data = new byte[2];
            view.Read(data, 0, data.Length);
            RobotMfg robotMfg = RobotMfg.Deserialize(data);
            
            string sql = string.Empty;

            // For manufacturer 5, every RobotMfg row with MfgID 5 gets Selected = 1; other rows
            // keep their value.
            sql = string.Format(UPDATE_SQL,RobotMfgNumber, robotMfg.selected);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
