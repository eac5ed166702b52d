/*
 * Finds the WeldConfig IDs whose four selector columns equal four Int32 values carried in the
 * incoming message. Each value is decoded from a fixed offset and bound as a named parameter.
 * Every matching row is written as a WeldConfigID record into the memory-mapped view from
 * ViewManager, with a flush after each. The result reports the view number and how many IDs were
 * written, which may be zero.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldConfigID : Command
    {
        /// <summary>
        /// The four Int32 fields sit at offsets 4, 8, 12 and 16, each 4 bytes wide. They end at
        /// byte 19, so the view-name offset is 20.
        /// </summary>
        const int TRIGGER_PROGRAM_SELECT = 4;
        const int TRIGGER_DUAL_SCHEDULE = 8;
        const int DUAL_SCHEDULE = 12;
        const int SEQUENCER = 16;

        /// <summary>
        /// All four conditions are joined with AND, so a row matches only when every selector
        /// equals its message value.
        /// </summary>
        const string SQL =
            @"SELECT     WeldConfigID " +
            @"FROM       WeldConfig " +
            @"WHERE      (SeqSel = @sequencer) AND "+
            @"       (TrigDualSched = @triggerDualSchedule) AND "+
            @"       (DualSchedule = @dualSchedule) AND "+
            @"       (TrigProgSel = @triggerProgramSelect)";

        public GetWeldConfigID(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 20;
        }

        int TriggerProgramSelect
        {
            // Decoded in the platform's byte order. Reading the last field at offset 16 requires a
            // message of at least 20 bytes.
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_PROGRAM_SELECT); }
        }
        
        int TriggerDualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_DUAL_SCHEDULE); }
        }

        int DualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, DUAL_SCHEDULE); }
        }

        int Sequencer
        {
            get { return BitConverter.ToInt32(MessageBytes, SEQUENCER); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mmFile;
            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@triggerProgramSelect", TriggerProgramSelect);
                command.Parameters.AddWithValue("@triggerDualSchedule", TriggerDualSchedule);
                command.Parameters.AddWithValue("@dualSchedule", DualSchedule);
                // Parameter names must match the placeholders in SQL. The order in which they are
                // added differs from the order of the WHERE clause.
                command.Parameters.AddWithValue("@sequencer", Sequencer);

                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Get the view number to use (also creates the view if it does not already exist).
                    result.viewNumber = ViewManager.GetView(this.ViewName, out mmFile);

                    // iterate over each row the query returned
                    while (resultSet.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.WeldConfigID dataObj = new OpenNETCF.SqlBridge.DataObjects.Entities.WeldConfigID();

                        object value = resultSet["WeldConfigID"];
                        // A NULL ID becomes 0, so a zero record can mean either a NULL column or a
                        // real ID of 0.
                        dataObj.ConfigID = (value is DBNull ? (Int16)0 : Convert.ToInt16(value));
                        byte[] buffer = dataObj.Serialize();
                        mmFile.Write(buffer, 0, buffer.Length);
                        mmFile.Flush();
                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }
            }

            return result;
        }
    }
}
