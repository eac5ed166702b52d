/*
 * Restores rows in two SQL Server CE tables to fixed defaults when a command message arrives. Each
 * class is built from a Message, whose bytes go to the Command base. Its Process method runs a
 * fixed series of UPDATE statements on DataStore.Connection one after another, disposing each
 * SqlCeCommand before the next. It adds the row counts from ExecuteNonQuery into one
 * ProcessResult. SetDefaultTotalWeldList reads nothing from the message; SetDefaultSequencer reads
 * a root ID, a default WFS and a default volts value and updates six states at fixed offsets from
 * that root. If a statement throws, Process exits after disposing that command, and nothing in
 * Process undoes the statements already run.
 */
using System;

using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;


namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// This function resets the weld list to its default values and default weld sequences.
    /// </summary>
    public class SetDefaultTotalWeldList : Command
    {
        /// <summary>
        /// SQL1 to SQL3 have no WHERE clause, so each one rewrites every row of WeldList, and
        /// ExecuteNonQuery returns the table's full row count.
        /// </summary>
        private const string SQL1 = "UPDATE    WeldList " +
        "SET       WeldConfigID = 1";

        private const string SQL2 = "UPDATE    WeldList " +
        "SET       FileEnable = 1";

        private const string SQL3 = "UPDATE    WeldList " +
        "SET       [Bank Number ID] = 2";

        /// <summary>
        /// Placeholders {0} to {19} receive the twenty step IDs, {20} the bank, {21} the weld
        /// number and {22} the combo number. {23} picks the row by [Weld ID]. The values are
        /// spliced in as text by string.Format.
        /// </summary>
        private const string SQL4 = "UPDATE WeldList " +
        "SET    StandByID = {0}, TouchSenseID = {1}, TweenerID = {2}, PreflowID = {3}, " +
        "       TrigProgSelID = {4}, ArcStartID = {5}, StartPowerID = {6}, StartPowerRampID = {7}, " +
        "       Weld1ID = {8}, Weld2ID = {9}, Weld3ID = {10}, Weld4ID = {11}, Weld5ID = {12}, " +
        "       Weld6ID = {13}, Weld7ID = {14}, CraterRampID = {15}, CraterID = {16}, " +
        "       StopRetractID = {17}, PostflowID = {18}, ErrorID = {19},  " +
        "       [Bank Number ID] = {20}, Weld_Number = {21}, WeldComboNum = {22} WHERE  [Weld ID] = {23}";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="msg">Message holding the command bytes.</param>
        public SetDefaultTotalWeldList(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Override for the offset of the view/table name that is printed in display.
        /// </summary>
        /// <returns>Offset of the name to display to user</returns>
        public override int GetViewNameOffset()
        {
            // Unlike SetDefaultSequencer, this command reads no other field from the message, so
            // nothing in its bytes affects what Process writes.
            return 4;
        }

        /// <summary>
        /// Executes the actual command for resetting the weld list to its defaults.
        /// </summary>
        /// <returns>Number of rows affected.</returns>
        public override ProcessResult Process()
        {
            // allocate the return value
            ProcessResult pr = new ProcessResult();
            // Reused for each formatted SQL4 statement below.
            string sql = string.Empty;

            // This first statement assigns recordsAffected rather than adding to it, so the count
            // starts from this update's result.
            SqlCeCommand cmd = new SqlCeCommand(SQL1, DataStore.Connection);
            try
            {
                pr.recordsAffected = cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            cmd = new SqlCeCommand(SQL2, DataStore.Connection);
            try
            {
                // Counts add up across statements, so a row touched by several updates is counted
                // each time. With N rows in WeldList, the three blanket updates alone add 3N, and
                // the eight targeted updates add up to 8 more.
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            cmd = new SqlCeCommand(SQL3, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 1 default sequences
            sql = string.Format(SQL4, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 1, 1, 1, 3);
            // Row k of the eight (k = 1 to 8) gets step IDs 20(k-1)+1 through 20k, bank 1, weld
            // number k and combo number k, and is selected by [Weld ID] = k+2. Here k = 1 gives
            // IDs 1 to 20 on [Weld ID] 3. Bank 1 overrides the bank value 2 that SQL3 just wrote,
            // so these eight rows end up with bank 1.
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 2 default sequences
            sql = string.Format(SQL4, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 1, 2, 2, 4);
            // k = 2 gives IDs 21 to 40 on [Weld ID] 4. If no row has that ID, ExecuteNonQuery
            // returns 0 and the total is unchanged.
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 3 default sequences
            sql = string.Format(SQL4, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 1, 3, 3, 5);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 4 default sequences
            sql = string.Format(SQL4, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 1, 4, 4, 6);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 5 default sequences
            sql = string.Format(SQL4, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 96, 97, 98, 99, 100, 1, 5, 5, 7);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 6 default sequences
            sql = string.Format(SQL4, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 1, 6, 6, 8);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 7 default sequences
            sql = string.Format(SQL4, 121, 122, 123, 124, 125, 126, 127, 128, 129, 130, 131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 1, 7, 7, 9);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // Save weld id 8 default sequences
            sql = string.Format(SQL4, 141, 142, 143, 144, 145, 146, 147, 148, 149, 150, 151, 152, 153, 154, 155, 156, 157, 158, 159, 160, 1, 8, 8, 10);
            cmd = new SqlCeCommand(sql, DataStore.Connection);
            try
            {
                pr.recordsAffected += cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            // The total is the sum of all eleven row counts.
            return pr;
        }
    }

    /// <summary>
    /// This function resets the sequencer states of a sequencer root to their default values.
    /// </summary>
    public class SetDefaultSequencer : Command
    {
        /// <summary>
        /// Byte offsets of the 16-bit fields in the message: the root ID is at bytes 4 and 5, the
        /// default WFS at 6 and 7, and the default volts at 8 and 9.
        /// </summary>
        private const int c_sequencerRootIDOffset = 4;
        private const int c_defaultWFSOffset = 6;
        private const int c_defaultVOLTSOffset = 8;

        /// <summary>
        /// Clears the four enable flags and sets Timeout to 20 on three states at once, leaving
        /// their other limits as they are.
        /// </summary>
        private const string SQL1 = "UPDATE SequenceStateList " +
        "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
        "       Timeout = 20 WHERE  SequenceStateID = {0} OR SequenceStateID = {1} OR SequenceStateID = {2}";

        private const string SQL2 = "UPDATE SequenceStateList " +
        "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
        "       Volts = 210, VoltsMin = 100, VoltsMax = 440, " +
        "       Trim = 50, TrimMin = 0, TrimMax = 99, " +
        "       WFS = 100, WFSMin = 40, WFSMax = 1000, " +
        "       Inductance = 30, InductanceMin = 0, InductanceMax = 99, " +
        "       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
        "       Timeout = 20, TimeoutMin = 1, TimeoutMax = 1000 WHERE SequenceStateID = {0}";

        private const string SQL3 = "UPDATE SequenceStateList " +
        "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
        "       Timeout = 20 WHERE  SequenceStateID = {0}";

        /// <summary>
        /// Unlike the other statements, this one leaves the enable flags as they are. {1} takes the
        /// message's WFS and {2} its volts, and Timeout and its minimum are set to 0.
        /// </summary>
        private const string SQL4 = "UPDATE SequenceStateList " +
        "SET    Volts = {2}, VoltsMin = 100, VoltsMax = 440, " +
        "       Trim = 50, TrimMin = 0, TrimMax = 99, " +
        "       WFS = {1}, WFSMin = 40, WFSMax = 1000, " +
        "       Inductance = 12830, InductanceMin = 0, InductanceMax = 99, " +
        "       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
        "       Timeout = 0, TimeoutMin = 0, TimeoutMax = 32000 WHERE  SequenceStateID = {0}";

        private const string SQL5 = "UPDATE SequenceStateList " +
        "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
        "       Volts = {2}, VoltsMin = 100, VoltsMax = 440, " +
        "       Trim = 50, TrimMin = 0, TrimMax = 99, " +
        "       WFS = {1}, WFSMin = 40, WFSMax = 1000, " +
        "       Inductance = 30, InductanceMin = 0, InductanceMax = 99, " +
        "       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
        "       Timeout = 20, TimeoutMin = 1, TimeoutMax = 1000 WHERE  SequenceStateID = {0}";

        /// <summary>
        /// Changes only WFS and Timeout, so the enable flags and limits of this state are left as
        /// they are.
        /// </summary>
        private const string SQL6 = "UPDATE SequenceStateList " +
        "SET    WFS = 50, " +
        "       Timeout = 10 WHERE  SequenceStateID = {0}";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="msg">Message holding the command bytes.</param>
        public SetDefaultSequencer(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Override for the offset of the view/table name that is printed in display.
        /// </summary>
        /// <returns>Offset of the name to display to user</returns>
        public override int GetViewNameOffset()
        {
            // Offset 10 is the first byte after the volts field at bytes 8 and 9.
            return 10;
        }

        private UInt16 SequencerRootID
        {
            get
            {
                // Each access reads the bytes again in the platform's byte order. BitConverter
                // throws if the message is shorter than the offset plus two bytes.
                return BitConverter.ToUInt16(MessageBytes, c_sequencerRootIDOffset);
            }
        }

        private UInt16 DefaultWFS
        {
            get
            {
                return BitConverter.ToUInt16(MessageBytes, c_defaultWFSOffset);
            }
        }

        private UInt16 DefaultVOLTS
        {
            get
            {
                return BitConverter.ToUInt16(MessageBytes, c_defaultVOLTSOffset);
            }
        }

        /// <summary>
        /// Executes the actual command for resetting the sequencer states to their defaults.
        /// </summary>
        /// <returns>Number of rows affected.</returns>
        public override ProcessResult Process()
        {
            // allocate the return value
            ProcessResult pr = new ProcessResult();
            string sql = string.Empty;

            // A root ID of zero is taken to mean there is nothing to reset: no statement runs and
            // the result is 0.
            if (SequencerRootID != 0)
            {

                // Save root id idle default sequences
                sql = string.Format(SQL1, SequencerRootID + 3, SequencerRootID + 15, SequencerRootID + 18);
                // State IDs are the root plus fixed offsets. For root 100 this updates states 103,
                // 115 and 118; later steps update 106, 107, 108, 116 and 117.
                SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    // The first statement assigns the count; the five that follow add to it.
                    pr.recordsAffected = cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }

                // Save root id startup default sequences
                sql = string.Format(SQL2, SequencerRootID + 6);
                // The startup state gets fixed values (volts 210, WFS 100) instead of the defaults
                // carried in the message.
                cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    pr.recordsAffected += cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }

                // Save root id stop default sequences
                sql = string.Format(SQL3, SequencerRootID + 7);
                cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    pr.recordsAffected += cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }

                // Save root id preflow default sequences
                sql = string.Format(SQL4, SequencerRootID + 8, DefaultWFS, DefaultVOLTS);
                // The preflow state is the only one besides spot to take the message's values. For
                // root 100 with WFS 250 and volts 180, state 108 gets WFS = 250 and Volts = 180.
                cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    pr.recordsAffected += cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }

                // Save root id spot default sequences
                sql = string.Format(SQL5, SequencerRootID + 16, DefaultWFS, DefaultVOLTS);
                // The spot state, root plus 16, also takes the message's WFS and volts, but with
                // the same limits and timeout as SQL2 and with its enable flags cleared.
                cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    pr.recordsAffected += cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }

                // Save root id postflow default sequences
                sql = string.Format(SQL6, SequencerRootID + 17);
                // The postflow state, root plus 17, gets only WFS 50 and Timeout 10.
                cmd = new SqlCeCommand(sql, DataStore.Connection);
                try
                {
                    pr.recordsAffected += cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (cmd != null) cmd.Dispose();
                }
            }
            else
            {
                // Set explicitly so a zero root reports no rows affected.
                pr.recordsAffected = 0;
            }

            return pr;
        }
    }
}
