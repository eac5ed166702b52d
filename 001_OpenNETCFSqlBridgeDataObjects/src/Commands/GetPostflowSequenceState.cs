/*
 * Loads the postflow sequence state linked to a weld through WeldList.PostflowID and writes it
 * into a shared memory view. The static GetState runs the join query and reads the columns by
 * position into a PostflowSequenceState, returning null when nothing matches. Process reads the
 * weld number from the request and acquires the view first. It then calls GetState and writes the
 * serialized state only if one was found. GetState needs only the DataStore connection, so other
 * code can call it without a message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{

    class GetPostflowSequenceState : Command
    {
        #region Offsets
        /// <summary>
        /// The weld number is an Int32 in bytes 4 to 7 of the message bytes.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        #endregion
        #region Query

        /// <summary>
        /// Selecting SequenceStateList.* makes the table's column order part of the contract:
        /// GetState reads ordinals 0 through 33, so adding, removing or reordering a column shifts
        /// every value after it.
        /// </summary>
        const string SQL = @"SELECT     SequenceStateList.* 
FROM       WeldList INNER JOIN
           SequenceStateList ON 
           WeldList.PostflowID = SequenceStateList.SequenceStateID
WHERE     (WeldList.Weld_Number = {0})";

        #endregion

        #region Constructors
        public GetPostflowSequenceState(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // As in the enables commands, the view name begins at byte 8, after the 4-byte weld number.
            return 8;
        }
        #endregion

        #region Properties

        private int WELD_NUMBER
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }
        #endregion
        /// <summary>
        /// Returns the state for the given weld number, or null when the join finds no row; if
        /// several rows match, each is built in turn and only the last one is returned.
        /// </summary>
        public static PostflowSequenceState GetState(int weld_number)
        {
            using (SqlCeCommand selCommand = new SqlCeCommand(string.Format(SQL, weld_number), DataStore.Connection))
            {
                List<PostflowSequenceState> lStates = new List<PostflowSequenceState>();
                PostflowSequenceState state = null;

                using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
                {

                    while (resultSet.Read())
                    {

                        // Each short column is read with GetInt16, which requires the column to
                        // hold a 16-bit integer; the IsDBNull test comes first, so a NULL gives 0
                        // instead of reaching the typed read.
                        short SequenceStateID = resultSet.IsDBNull(0) ? (short)0 : resultSet.GetInt16(0);
                        short SeqStateVarParentID = resultSet.IsDBNull(1) ? (short)0 : resultSet.GetInt16(1);
                        // Ordinals 2 to 5 go into one four-element array, which the constructor
                        // takes as a single argument.
                        short[] SeqStateVarID = new short[4]; 

                        SeqStateVarID[0] = resultSet.IsDBNull(2) ? (short)0 : resultSet.GetInt16(2);
                        SeqStateVarID[1] = resultSet.IsDBNull(3) ? (short)0 : resultSet.GetInt16(3);
                        SeqStateVarID[2] = resultSet.IsDBNull(4) ? (short)0 : resultSet.GetInt16(4);
                        SeqStateVarID[3] = resultSet.IsDBNull(5) ? (short)0 : resultSet.GetInt16(5);

                        short SeqStateSwitchVarID = resultSet.IsDBNull(6) ? (short)0 : resultSet.GetInt16(6);
                        short RecipeLoaded = resultSet.IsDBNull(7) ? (short)0 : resultSet.GetInt16(7);
                        short RecipeName = resultSet.IsDBNull(8) ? (short)0 : resultSet.GetInt16(8);
                        short TestEnable = resultSet.IsDBNull(9) ? (short)0 : resultSet.GetInt16(9);
                        short UpslopeLimit = resultSet.IsDBNull(10) ? (short)0 : resultSet.GetInt16(10);
                        short DownslopeLimit = resultSet.IsDBNull(11) ? (short)0 : resultSet.GetInt16(11);
                        short ShortLimit = resultSet.IsDBNull(12) ? (short)0 : resultSet.GetInt16(12);
                        short TorchVoltageLimit = resultSet.IsDBNull(13) ? (short)0 : resultSet.GetInt16(13);
                        short EndpointLimit = resultSet.IsDBNull(14) ? (short)0 : resultSet.GetInt16(14);
                        short UpslopeTypePrimary = resultSet.IsDBNull(15) ? (short)0 : resultSet.GetInt16(15);
                        short ArcMaster = resultSet.IsDBNull(16) ? (short)0 : resultSet.GetInt16(16);
                        short DownslopeTypePrimary = resultSet.IsDBNull(17) ? (short)0 : resultSet.GetInt16(17);
                        short GasBuildTime = resultSet.IsDBNull(18) ? (short)0 : resultSet.GetInt16(18);
                        short ArcStartMinTime = resultSet.IsDBNull(19) ? (short)0 : resultSet.GetInt16(19);
                        short TackHoldEnable = resultSet.IsDBNull(20) ? (short)0 : resultSet.GetInt16(20);
                        short AccelOnDelay = resultSet.IsDBNull(21) ? (short)0 : resultSet.GetInt16(21);
                        short ManRetApasEnable = resultSet.IsDBNull(22) ? (short)0 : resultSet.GetInt16(22);
                        short RetLatchThresh = resultSet.IsDBNull(23) ? (short)0 : resultSet.GetInt16(23);
                        // Ordinal 24 is the only boolean column; the short-circuit keeps
                        // GetBoolean from running on a NULL, which reads as false.
                        bool Secondary = !resultSet.IsDBNull(24) && resultSet.GetBoolean(24);
                        short PulseS1State = resultSet.IsDBNull(25) ? (short)0 : resultSet.GetInt16(25);
                        short PulseS2State = resultSet.IsDBNull(26) ? (short)0 : resultSet.GetInt16(26);
                        short PulseS3State = resultSet.IsDBNull(27) ? (short)0 : resultSet.GetInt16(27);
                        short PulseS4State = resultSet.IsDBNull(28) ? (short)0 : resultSet.GetInt16(28);
                        short PulseS5State = resultSet.IsDBNull(29) ? (short)0 : resultSet.GetInt16(29);
                        short SensorParent = resultSet.IsDBNull(30) ? (short)0 : resultSet.GetInt16(30);
                        short ArcModeRWIC = resultSet.IsDBNull(31) ? (short)0 : resultSet.GetInt16(31);
                        short WeldAmperage2 = resultSet.IsDBNull(32) ? (short)0 : resultSet.GetInt16(32);
                        short AptCorrectionEnable = resultSet.IsDBNull(33) ? (short)0 : resultSet.GetInt16(33);

                        // The constructor takes 31 arguments in ordinal order, with the array
                        // covering ordinals 2 to 5 (34 columns, minus 4, plus 1); any new column
                        // means changing both the reads and this call.
                        state = new PostflowSequenceState(
                             SequenceStateID,
                             SeqStateVarParentID,
                             SeqStateVarID,
                             SeqStateSwitchVarID,
                             RecipeLoaded,
                             RecipeName,
                             TestEnable,
                             UpslopeLimit,
                             DownslopeLimit,
                             ShortLimit,
                             TorchVoltageLimit,
                             EndpointLimit,
                             UpslopeTypePrimary,
                             ArcMaster,
                             DownslopeTypePrimary,
                             GasBuildTime,
                             ArcStartMinTime,
                             TackHoldEnable,
                             AccelOnDelay,
                             ManRetApasEnable,
                             RetLatchThresh,
                             Secondary,
                             PulseS1State,
                             PulseS2State,
                             PulseS3State,
                             PulseS4State,
                             PulseS5State,
                             SensorParent,
                             ArcModeRWIC,
                             WeldAmperage2,
                             AptCorrectionEnable);
                    }

                    resultSet.Close();
                }
                // The return sits inside the command's using block, so the command is disposed
                // after the state is handed back.
                return state;
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // The weld number is decoded once from the message bytes before the view is acquired.
            int WELD_NUMBER1 = WELD_NUMBER;

            MemoryMappedFile rowView;
            // The view is acquired before the lookup, so a weld with no postflow state still
            // returns a view number with a count of 0.
            result.viewNumber = ViewManager.GetView(ViewName, out rowView);

            PostflowSequenceState state = GetState(WELD_NUMBER1);
            // A missing row is neither counted nor written.
            if (state == null)
                return result;
            result.recordsAffected++;

            byte[] bytes = state.Serialize();
            // At most one record is written, since GetState yields a single state.
            rowView.Write(bytes, 0, bytes.Length);

            return result;
        }

    }
}
