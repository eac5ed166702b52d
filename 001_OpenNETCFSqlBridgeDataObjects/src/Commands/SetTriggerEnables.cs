using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Points one weld file (program number) at a trigger configuration: reads a TriggerEnables
    /// record from the shared view and stores its Weld_Config_ID in the weld's WeldList row.
    /// </summary>
    internal class SetTriggerEnables : Command
    {
        private const int PROGRAM_NUMBER_OFFSET = 4;

        private const string UPDATE_SQL =
@"UPDATE    WeldList
SET       WeldConfigID = @weldConfigId
WHERE     (Weld_Number = @programNumber)";

        public SetTriggerEnables(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The view name follows the 2-byte program number at byte 4.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Read from message bytes 4 and 5; Process uses the program number inside the record.
        /// </summary>
        public short ProgramNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, PROGRAM_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            byte[] data = new byte[TriggerEnables.Length];
            file.Read(data, 0, data.Length);
            TriggerEnables trigger = TriggerEnables.Deserialize(data);

            result.newId = trigger.Program_Number;

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@weldConfigId", trigger.Weld_Config_ID);
                cmd.Parameters.AddWithValue("@programNumber", trigger.Program_Number);
                // 0 when no weld has that number.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
