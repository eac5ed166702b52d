/*
 * Makes one region the only selected one by clearing Selected on every other RegionConfig row.
 * Process gets the view, reads a 2-byte Region entity from it, then runs UPDATE_SQL with the
 * region number taken from the message bytes.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetRegion : Command
    {
        #region Constants

        #region Offsets
        private const Int32 REGION_NUMBER_OFFSET = 4;
        #endregion

        /// <summary>
        /// The chosen region's own row is excluded by the WHERE clause, so this statement never
        /// changes its Selected flag.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE " +
                "   RegionConfig " +
                "SET " +
                "   Selected = 0 " +
                "WHERE " +
                "   (RegionID <> {0}) ";
        #endregion

        public SetRegion(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }
        
        #region Properties

        private UInt16 RegionNumber
        {
            // Reads the two bytes at offset 4 of the message as an unsigned value in the
            // platform's byte order.
            get { return BitConverter.ToUInt16(MessageBytes, REGION_NUMBER_OFFSET); }
        }

        #endregion
        
        public override ProcessResult Process()
        {
            ProcessResult output = new ProcessResult();

            // Get the View
            MemoryMappedFile file;
            output.viewNumber = ViewManager.GetView(ViewName, out file);

            // Read the Entity from the View
            byte[] data = new byte[2];
            file.Read(data, 0, data.Length);

            // Deserialize the SQL Entity
            Entities.Region entity = Entities.Region.Deserialize(data);

            // Build SQL String            
            string sql = String.Empty;
            // Example: RegionNumber 3 yields "UPDATE RegionConfig SET Selected = 0 WHERE (RegionID
            // <> 3)", and recordsAffected counts the other regions updated.
            sql = String.Format(UPDATE_SQL, RegionNumber, entity.selected);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // Execute the command
                output.recordsAffected = cmd.ExecuteNonQuery();
            }

            return output;
        }
    }
}
