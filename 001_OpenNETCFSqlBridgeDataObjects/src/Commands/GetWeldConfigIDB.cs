/*
 * Finds the WeldConfig rows whose four selector columns equal the four integers in the request and
 * writes each row's WeldConfigID to the view as a WeldConfigIDB record. The selectors are read
 * from fixed offsets in the message and bound as named parameters. The matching ids are appended
 * in the order the result set returns them. A set of selectors that matches nothing writes no
 * record.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// The B channel twin of GetWeldConfigIDA: finds the weld configuration ids that match four
    /// trigger and sequence selectors, one WeldConfigIDB record per matching row.
    /// </summary>
    public class GetWeldConfigIDB : Command
    {
        /// <summary>
        /// Request layout: four Int32 selectors at offsets 4, 8, 12 and 16; the view name follows
        /// at 20.
        /// </summary>
        private const int TRIGGER_PROGRAM_SELECT = 4;
        private const int TRIGGER_DUAL_SCHEDULE = 8;
        private const int DUAL_SCHEDULE = 12;
        private const int SEQUENCER = 16;

        private const string SQL = @"SELECT     WeldConfigID
FROM       WeldConfig
WHERE      (SeqSel = @sequencer) AND
        (TrigDualSched = @triggerDualSchedule) AND
        (DualSchedule = @dualSchedule) AND
        (TrigProgSel = @triggerProgramSelect)";

        public GetWeldConfigIDB(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Four Int32 selectors start at byte 4: 4 + 4 × 4 = 20.
            return 20;
        }

        private int TriggerProgramSelect
        {
            // Each selector getter needs the message to reach its offset plus 4. With fewer than
            // 20 bytes the last getters throw, and the service answers with recordsAffected -1.
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_PROGRAM_SELECT); }
        }

        private int TriggerDualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_DUAL_SCHEDULE); }
        }

        private int DualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, DUAL_SCHEDULE); }
        }

        private int Sequencer
        {
            get { return BitConverter.ToInt32(MessageBytes, SEQUENCER); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // Parameters are bound by name, so adding them in a different order from the WHERE
                // clause does not change which value each column is compared with.
                command.Parameters.AddWithValue("@triggerProgramSelect", TriggerProgramSelect);
                command.Parameters.AddWithValue("@triggerDualSchedule", TriggerDualSchedule);
                command.Parameters.AddWithValue("@dualSchedule", DualSchedule);
                command.Parameters.AddWithValue("@sequencer", Sequencer);

                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile memoryMapFile;

                    // get the view name
                    result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

                    // for each matching configuration
                    while (rs.Read())
                    {
                        WeldConfigIDB wcidb = new WeldConfigIDB();

                        // A WeldConfigID above 32767 overflows Convert.ToInt16 and fails the whole
                        // command. A NULL id is sent as 0.
                        object tempValue = rs["WeldConfigID"]; wcidb.ConfigID = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));

                        byte[] data = wcidb.Serialize();
                        memoryMapFile.Write(data, 0, data.Length);
                        memoryMapFile.Flush();

                        // The count tells the caller how many WeldConfigIDB records to read. 0
                        // means no configuration matched the four selectors.
                        result.recordsAffected++;
                    }
                    rs.Close();
                }
            }
            return result;
        }
    }
}
