/*
 * Looks up the start sequence state of one weld. The weld number is read from the message bytes.
 * It is matched in WeldList, and that weld's StartPowerID leads to its SequenceStateList row,
 * which becomes a StartSequenceState serialized into the command's memory-mapped view. GetState is
 * static and needs no message; it returns null when nothing matches. Process opens the view first,
 * so the view number is returned in every case. One record is counted only when a state is found.
 */
using System.Data;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetStartSequenceState : Command
    {
        /// <summary>
        /// The weld number occupies bytes 4–7 of the message as a 32-bit integer in the platform's
        /// byte order.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        private const string SQL =
@"SELECT     SequenceStateList.* 
FROM       WeldList INNER JOIN SequenceStateList ON 
            WeldList.StartPowerID = SequenceStateList.SequenceStateID 
WHERE     (WeldList.Weld_Number = @weldNumber)";

        public GetStartSequenceState(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            // Offset 8 lies just past the 4-byte weld number at bytes 4–7, so the two do not
            // overlap.
            return 8;
        }

        private int WELD_NUMBER
        {
            get { return System.BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }
        }

        /// <summary>
        /// Columns are read by position from SequenceStateList.*, so the table's own column order
        /// defines the mapping: 0 is the id, 1 the voltage, 2–5 the four pulse values, 6–23 and
        /// 25–33 further shorts, and 24 a boolean. Reordering the table's columns shifts every
        /// argument. If several rows match, each later row replaces the previous one, so the last
        /// row read is returned.
        /// </summary>
        public static StartSequenceState GetState(int weld_number)
        {
            using (var cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // The weld number is bound as a parameter, not inserted into the SQL text.
                cmd.Parameters.AddWithValue("@weldNumber", weld_number);

                StartSequenceState returnValue = null;

                using (var results = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (results.Read())
                    {
                        // Every NULL short column becomes 0, so the constructor always receives a
                        // value.
                        var id = results.IsDBNull(0) ? (short)0 : results.GetInt16(0);
                        var voltage = results.IsDBNull(1) ? (short)0 : results.GetInt16(1);
                        var pulse = new short[4];
                        pulse[0] = results.IsDBNull(2) ? (short)0 : results.GetInt16(2);
                        pulse[1] = results.IsDBNull(3) ? (short)0 : results.GetInt16(3);
                        pulse[2] = results.IsDBNull(4) ? (short)0 : results.GetInt16(4);
                        pulse[3] = results.IsDBNull(5) ? (short)0 : results.GetInt16(5);
                        // Column 24 is the only boolean. A NULL there yields false, because the
                        // IsDBNull check short-circuits before GetBoolean is called.
                        returnValue = new StartSequenceState(
                            id,
                            voltage,
                            pulse,
                            results.IsDBNull(6) ? (short)0 : results.GetInt16(6),
                            results.IsDBNull(7) ? (short)0 : results.GetInt16(7),
                            results.IsDBNull(8) ? (short)0 : results.GetInt16(8),
                            results.IsDBNull(9) ? (short)0 : results.GetInt16(9),
                            results.IsDBNull(10) ? (short)0 : results.GetInt16(10),
                            results.IsDBNull(11) ? (short)0 : results.GetInt16(11),
                            results.IsDBNull(12) ? (short)0 : results.GetInt16(12),
                            results.IsDBNull(13) ? (short)0 : results.GetInt16(13),
                            results.IsDBNull(14) ? (short)0 : results.GetInt16(14),
                            results.IsDBNull(15) ? (short)0 : results.GetInt16(15),
                            results.IsDBNull(16) ? (short)0 : results.GetInt16(16),
                            results.IsDBNull(17) ? (short)0 : results.GetInt16(17),
                            results.IsDBNull(18) ? (short)0 : results.GetInt16(18),
                            results.IsDBNull(19) ? (short)0 : results.GetInt16(19),
                            results.IsDBNull(20) ? (short)0 : results.GetInt16(20),
                            results.IsDBNull(21) ? (short)0 : results.GetInt16(21),
                            results.IsDBNull(22) ? (short)0 : results.GetInt16(22),
                            results.IsDBNull(23) ? (short)0 : results.GetInt16(23),
                            !results.IsDBNull(24) && results.GetBoolean(24),
                            results.IsDBNull(25) ? (short)0 : results.GetInt16(25),
                            results.IsDBNull(26) ? (short)0 : results.GetInt16(26),
                            results.IsDBNull(27) ? (short)0 : results.GetInt16(27),
                            results.IsDBNull(28) ? (short)0 : results.GetInt16(28),
                            results.IsDBNull(29) ? (short)0 : results.GetInt16(29),
                            results.IsDBNull(30) ? (short)0 : results.GetInt16(30),
                            results.IsDBNull(31) ? (short)0 : results.GetInt16(31),
                            results.IsDBNull(32) ? (short)0 : results.GetInt16(32),
                            results.IsDBNull(33) ? (short)0 : results.GetInt16(33));
                    }
                    results.Close();
                }

                // Stays null when the join matched no row.
                return returnValue;
            }
        }

        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();

            int weld_number = WELD_NUMBER;

            MemoryMappedFile viewObject;
            returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);

            // entity is null when no weld matches; then nothing is counted or written.
            var entity = GetState(weld_number);
            if (entity == null)
                return returnValue;

            returnValue.recordsAffected++;

            var buffer = entity.Serialize();

            // Exactly one serialized state is written per call.
            viewObject.Write(buffer, 0, buffer.Length);

            return returnValue;
        }
    }
}
