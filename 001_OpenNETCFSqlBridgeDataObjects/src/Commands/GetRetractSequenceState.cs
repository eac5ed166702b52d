/*
 * Fetches the retract sequence state linked to a weld and writes it into a named memory-mapped
 * view. The weld number comes from the message. GetState joins WeldList to SequenceStateList
 * through StopRetractID and builds a RetractSequenceState from the row's columns by position.
 * Process opens the view before the lookup, so the caller gets a view number even when no state is
 * found, and one record is counted only when a state was written. GetState is public and static
 * and takes the weld number directly, so it can be called without a message.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>Requests a specified sequence state definition</summary>
    /// <remarks>
    /// The weld number number is passed into the command via the message bytes. The command returns 
    /// a serialized sequence state without a length prefix (for backward compatablity)
    /// </remarks>
    internal class GetRetractSequenceState : Command
    {
        /// <summary>
        /// The weld number is a 32-bit value at bytes 4 to 7, and the view name follows at byte 8.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;
        /// <summary>
        /// SequenceStateList.* returns the columns in table order, and GetState relies on that
        /// order when it reads them by ordinal.
        /// </summary>
        private const string SQL = @"SELECT     SequenceStateList.*
FROM       WeldList INNER JOIN SequenceStateList ON 
        WeldList.StopRetractID = SequenceStateList.SequenceStateID
WHERE     (WeldList.Weld_Number = {0})";
        public GetRetractSequenceState(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        /// <summary>
        /// Reads the 32-bit weld number from bytes 4 to 7 of the message each time it is accessed.
        /// </summary>
        private Int32 WELD_NUMBER
        {
            get
            { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }
        }

        /// <summary>Gets the retract SequenceState entity from the database given a weld number</summary>
        /// <param name="weld_number">The weld whose retract sequence state is fetched</param>
        /// <returns>The retract sequence state of the supplied weld</returns>
        public static RetractSequenceState GetState(int weld_number)
        {
            // The weld number is formatted into the query text, so weld 7 gives the condition
            // WeldList.Weld_Number = 7.
            using (SqlCeCommand sqlCmd = new SqlCeCommand(
                String.Format(SQL, weld_number),
                DataStore.Connection))
            {
                System.Collections.Generic.List<RetractSequenceState> sequenceStates = new System.Collections.Generic.List<RetractSequenceState>();
                RetractSequenceState sequenceState = null;

                using (SqlCeResultSet resultSet = sqlCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // If the join yields several rows, each one overwrites the previous state, so
                    // the last row read is returned. With no rows the method returns null.
                    while (resultSet.Read())
                    {
                        // Columns are mapped by position. Ordinals 0 and 1 are single values, 2 to
                        // 5 fill a four-element array, 24 is the only boolean, and 6 to 23 and 25
                        // to 33 are single 16-bit values. Each null becomes 0 or false. GetInt16
                        // and GetBoolean expect those exact column types, so reordering or
                        // retyping the table's columns shifts or breaks this mapping.
                        sequenceState = new RetractSequenceState(
                            (resultSet.IsDBNull(0)) ? (Int16)0 : resultSet.GetInt16(0),
                            (resultSet.IsDBNull(1)) ? (Int16)0 : resultSet.GetInt16(1),
                            new Int16[4] {
                                  (resultSet.IsDBNull(2)) ? (Int16)0 : resultSet.GetInt16(2),
                                  (resultSet.IsDBNull(3)) ? (Int16)0 : resultSet.GetInt16(3),
                                  (resultSet.IsDBNull(4)) ? (Int16)0 : resultSet.GetInt16(4),
                                  (resultSet.IsDBNull(5)) ? (Int16)0 : resultSet.GetInt16(5)},
                            (resultSet.IsDBNull(6)) ? (Int16)0 : resultSet.GetInt16(6),
                            (resultSet.IsDBNull(7)) ? (Int16)0 : resultSet.GetInt16(7),
                            (resultSet.IsDBNull(8)) ? (Int16)0 : resultSet.GetInt16(8),
                            (resultSet.IsDBNull(9)) ? (Int16)0 : resultSet.GetInt16(9),
                            (resultSet.IsDBNull(10)) ? (Int16)0 : resultSet.GetInt16(10),
                            (resultSet.IsDBNull(11)) ? (Int16)0 : resultSet.GetInt16(11),
                            (resultSet.IsDBNull(12)) ? (Int16)0 : resultSet.GetInt16(12),
                            (resultSet.IsDBNull(13)) ? (Int16)0 : resultSet.GetInt16(13),
                            (resultSet.IsDBNull(14)) ? (Int16)0 : resultSet.GetInt16(14),
                            (resultSet.IsDBNull(15)) ? (Int16)0 : resultSet.GetInt16(15),
                            (resultSet.IsDBNull(16)) ? (Int16)0 : resultSet.GetInt16(16),
                            (resultSet.IsDBNull(17)) ? (Int16)0 : resultSet.GetInt16(17),
                            (resultSet.IsDBNull(18)) ? (Int16)0 : resultSet.GetInt16(18),
                            (resultSet.IsDBNull(19)) ? (Int16)0 : resultSet.GetInt16(19),
                            (resultSet.IsDBNull(20)) ? (Int16)0 : resultSet.GetInt16(20),
                            (resultSet.IsDBNull(21)) ? (Int16)0 : resultSet.GetInt16(21),
                            (resultSet.IsDBNull(22)) ? (Int16)0 : resultSet.GetInt16(22),
                            (resultSet.IsDBNull(23)) ? (Int16)0 : resultSet.GetInt16(23),
                            (resultSet.IsDBNull(24)) ? false : resultSet.GetBoolean(24),
                            (resultSet.IsDBNull(25)) ? (Int16)0 : resultSet.GetInt16(25),
                            (resultSet.IsDBNull(26)) ? (Int16)0 : resultSet.GetInt16(26),
                            (resultSet.IsDBNull(27)) ? (Int16)0 : resultSet.GetInt16(27),
                            (resultSet.IsDBNull(28)) ? (Int16)0 : resultSet.GetInt16(28),
                            (resultSet.IsDBNull(29)) ? (Int16)0 : resultSet.GetInt16(29),
                            (resultSet.IsDBNull(30)) ? (Int16)0 : resultSet.GetInt16(30),
                            (resultSet.IsDBNull(31)) ? (Int16)0 : resultSet.GetInt16(31),
                            (resultSet.IsDBNull(32)) ? (Int16)0 : resultSet.GetInt16(32),
                            (resultSet.IsDBNull(33)) ? (Int16)0 : resultSet.GetInt16(33));
                    }
                    resultSet.Close();
                }

                return sequenceState;
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // The weld number is read from the message once, before the view is opened and the
            // lookup runs.
            int weld_number = this.WELD_NUMBER;

            // Open view
            MemoryMappedFile mappedFile;
            result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

            // Get sequenceState from DB
            RetractSequenceState sequenceState =
                GetState(weld_number);

            // When no state matches, the view is already open, so its number is returned with zero
            // records and nothing is written.
            if (sequenceState == null)
            {
                return result;
            }

            // The count is one when the lookup finds a state.
            result.recordsAffected++;

            // Write sequenceState to view (at the offset specified)
            byte[] buffer = sequenceState.Serialize();
            // The whole serialized state is written in a single call at the view's current
            // position.
            mappedFile.Write(buffer, 0, buffer.Length);
            return result;
        }
    }
}
