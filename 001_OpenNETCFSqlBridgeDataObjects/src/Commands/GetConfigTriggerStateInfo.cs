/*
 * Looks up the trigger and sequence settings of one weld. A 32-bit weld number read from the
 * message selects the WeldConfig row through WeldList's WeldConfigID. Each result row is written
 * to the memory-mapped view as a serialized ConfigTriggerStateInfo record. The view number and the
 * record count come back in the ProcessResult.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using dao = OpenNETCF.SqlBridge.DataObjects.Entities;


namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetConfigTriggerStateInfo : Command
    {
        public GetConfigTriggerStateInfo(Message msg)
            : base(msg.MessageBytes)
        {
        }

        const int WELD_NUMBER_OFFSET = 4;

        const string SQL = "SELECT " +
            "WeldConfig.SeqSel, " +
            "WeldConfig.TrigDualSched, " +
            "WeldConfig.DualSchedule, " +
            "WeldConfig.TrigProgSel " +

            "FROM          " +
            "WeldList INNER JOIN " +
            "WeldConfig ON " +
            "WeldList.WeldConfigID = WeldConfig.WeldConfigID " +
            "WHERE (WeldList.Weld_Number = {0})";

        /// <summary>
        /// This is a 4-byte value at byte 4, read in machine byte order, and a message shorter than
        /// 8 bytes makes it throw.
        /// </summary>
        private int Weld_Number { get { return BitConverter.ToInt32(base.MessageBytes, WELD_NUMBER_OFFSET); } }

        /// <summary>
        /// Returns 4 + 4 = 8, the first byte after the weld number.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return WELD_NUMBER_OFFSET + sizeof(int);
        }

        public override ProcessResult Process()
        {
            var results = new ProcessResult();

            // The inner join drops a weld whose WeldConfigID has no WeldConfig row, so such a weld
            // yields zero records.
            using (SqlCeCommand sqlCom = new SqlCeCommand(string.Format(SQL, this.Weld_Number), DataStore.Connection))
            using (SqlCeResultSet resultSet = sqlCom.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile viewFile;
                results.viewNumber = ViewManager.GetView(this.ViewName, out viewFile);

                while (resultSet.Read())
                {
                    var entity = new dao.ConfigTriggerStateInfo();

                    object dbValue;

                    dbValue = resultSet["SeqSel"];
                    // Each null column is written as 0 rather than skipped, so every record keeps
                    // the same shape.
                    entity.SequencerSelection = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["TrigDualSched"];
                    entity.TDS = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["DualSchedule"];
                    entity.DS = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    dbValue = resultSet["TrigProgSel"];
                    entity.TPS = (dbValue is System.DBNull) ? (short)0 : Convert.ToInt16(dbValue);

                    byte[] data = entity.Serialize();
                    viewFile.Write(data, 0, data.Length);
                    // Flushing after each record pushes it to the view before the next row is
                    // read.
                    viewFile.Flush();

                    results.recordsAffected++;
                }

                resultSet.Close();
            }

            return results;
        }
    }
}
