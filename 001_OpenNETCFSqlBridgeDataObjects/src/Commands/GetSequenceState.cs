/*
 * Fetches one sequence state by its ID and writes its serialized form into a named memory-mapped
 * view. The 16-bit ID comes from the message. GetState selects the matching SequenceStateList row
 * and builds a SequenceState from its 34 columns by position. Process opens the view before the
 * lookup, so a view number is returned even when no row matches. In that case no bytes are written
 * and recordsAffected stays 0.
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
    /// The sequence number is passed into the command via the message bytes. The command returns 
    /// a serialized sequence state without a length prefix (for backward compatablity)
    /// </remarks>
    internal class GetSequenceState : Command
    {
        /// <summary>
        /// The ID is 16 bits at bytes 4 and 5, so the view name begins at byte 6.
        /// </summary>
        private const int c_sequenceStateIDOffset = 4;

        public GetSequenceState(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// The ID is signed, so message bytes 0xFF 0xFF give -1, and the query then compares
        /// SequenceStateID = -1.
        /// </summary>
        private Int16 SequenceStateID
        {
            get
            { return BitConverter.ToInt16(this.MessageBytes, c_sequenceStateIDOffset); }
        }

        /// <summary>Gets a SequenceState entity from the database given an ID</summary>
        /// <param name="sequenceStateID">The ID of the sequence state to fetch</param>
        /// <returns>A sequence state matching the supplied ID</returns>
        public static SequenceState GetState(int sequenceStateID)
        {
            // The ID is formatted into the query text, so ID 12 gives the condition
            // SequenceStateID = 12.
            using (SqlCeCommand sqlCmd = new SqlCeCommand(
                String.Format("SELECT * FROM SequenceStateList WHERE SequenceStateID = {0}",
                sequenceStateID),
                DataStore.Connection))
            {
                System.Collections.Generic.List<SequenceState> sequenceStates = new System.Collections.Generic.List<SequenceState>();
                SequenceState sequenceState = null;

                using (SqlCeResultSet resultSet = sqlCmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // If more than one row shares the ID, the last one read wins. With none, null
                    // is returned.
                    while (resultSet.Read())
                    {
                        // SELECT * makes this mapping depend on the table's column order. Ordinals
                        // 2 to 5 fill a four-element array, 24 is read as a boolean, and every
                        // other ordinal from 0 to 33 as a 16-bit integer. Null becomes 0 or false.
                        // Adding or reordering columns shifts every later value, and a column
                        // whose type differs from what GetInt16 or GetBoolean expects fails the
                        // read.
                        sequenceState = new SequenceState(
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
            // The ID is read from the message once and widened to int for GetState.
            int sequenceStateID = this.SequenceStateID;

            // Open view
            MemoryMappedFile mappedFile;
            result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

            // Get sequenceState from DB
            SequenceState sequenceState =
                GetState(sequenceStateID);

            // Nothing was found, but the view is already open, so its number goes back with zero
            // records.
            if (sequenceState == null)
            {
                return result;
            }

            // The count is one when a state is found, because exactly one state is written without a length
            // prefix.
            result.recordsAffected++;

            // Write sequenceState to view (at the offset specified)
            byte[] buffer = sequenceState.Serialize();
            // The serialized state goes into the view in a single call at its current position.
            mappedFile.Write(buffer, 0, buffer.Length);
            return result;
        }
    }
}
