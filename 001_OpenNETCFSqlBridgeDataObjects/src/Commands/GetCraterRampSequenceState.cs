// ------------------------------------------------------------------------------
// 
//   Module	      : GetCraterRampSequenceState.cs
//
//   Description  : Implements reading of the Sequence State for Crater and Ramp during Welding.
// ------------------------------------------------------------------------------
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{

	/// <summary>
	/// GetCraterRampSequenceState - Command to query date and insert values into
	/// the CraterRampSequenceState view.
	/// </summary>
    class GetCraterRampSequenceState : Command
    {
        /// <summary>
        /// Bytes 4 to 7 of the request hold the weld number as a 4-byte integer.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;
        const string SQL = "SELECT     SequenceStateList.* FROM       WeldList INNER JOIN SequenceStateList ON         WeldList.CraterRampID = SequenceStateList.SequenceStateID WHERE     (WeldList.Weld_Number = @WeldNumber)";

		/// <summary>
		/// Constructor for GetCraterRampSequenceState. Calls parent constructor
		/// and passes down Message object.
		/// </summary>
		/// <param name="msg">Message object from host</param>
        public GetCraterRampSequenceState(Message msg)
            : base(msg.MessageBytes)
        {
        }

		/// <summary>
		/// Returns the offset in the message byte array for where the 
		/// View Number begins. Overrides parent virtual function.
		/// </summary>
		/// <returns>Integer offset</returns>
		public override int GetViewNameOffset()
        {
            // This view name starts at byte 8, just after the 4-byte weld number read from
            // offset 4, so the two fields do not share any bytes.
            return WELD_NUMBER_OFFSET + sizeof(int);
        }

        private int WELD_NUMBER
        {
            get { return System.BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

		/// <summary>
		/// Gets Sequence State object based on Weld Number.
		/// </summary>
		/// <param name="weld_number"></param>
		/// <returns>CraterRampSequenceState object</returns>
        public static CraterRampSequenceState GetState(int weld_number)
        {
            using (SqlCeCommand command =
                new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@WeldNumber", weld_number);

                // The value stays null when no row matches the weld number.
                CraterRampSequenceState State = null;
                using (SqlCeResultSet rs = command.ExecuteResultSet(
                                           ResultSetOptions.Insensitive))
                {

                    // If more than one row matches, only the last row read is kept.
                    while (rs.Read())
                    {
                        // Columns are read by position from SequenceStateList.*, so the order of
                        // the table's columns must match the constructor's argument order. A null
                        // column becomes zero, or false for the flag at column 24.
                        short Primaries = rs.IsDBNull(0) ? (short)0 : rs.GetInt16(0);
                        short Background = rs.IsDBNull(1) ? (short)0 : rs.GetInt16(1);
                        short[] BaseCurrentList =
                            new short[]{
                                rs.IsDBNull(2) ? (short)0 : rs.GetInt16(2),
                                rs.IsDBNull(3) ?(short)0 : rs.GetInt16(3),
                                rs.IsDBNull(4) ?(short)0 : rs.GetInt16(4),
                                rs.IsDBNull(5) ?(short)0 : rs.GetInt16(5),
                             };
                        State =
                            new CraterRampSequenceState(
                                Primaries, Background, BaseCurrentList,
                                rs.IsDBNull(6) ? (short)0 : rs.GetInt16(6), rs.IsDBNull(7) ? (short)0 : rs.GetInt16(7), rs.IsDBNull(8) ? (short)0 : rs.GetInt16(8),
                                rs.IsDBNull(9) ? (short)0 : rs.GetInt16(9), rs.IsDBNull(10) ? (short)0 : rs.GetInt16(10), rs.IsDBNull(11) ? (short)0 : rs.GetInt16(11),
                                rs.IsDBNull(12) ? (short)0 : rs.GetInt16(12), rs.IsDBNull(13) ? (short)0 : rs.GetInt16(13), rs.IsDBNull(14) ? (short)0 : rs.GetInt16(14),
                                rs.IsDBNull(15) ? (short)0 : rs.GetInt16(15), rs.IsDBNull(16) ? (short)0 : rs.GetInt16(16), rs. IsDBNull(17)? (short)0: rs.GetInt16(17),
                                rs.IsDBNull(18) ? (short)0 : rs.GetInt16(18), rs.IsDBNull(19) ? (short)0 : rs.GetInt16(19), rs.IsDBNull(20) ? (short)0 : rs.GetInt16(20),
                                rs.IsDBNull(21) ? (short)0 : rs.GetInt16(21), rs.IsDBNull(22)? (short)0: rs.GetInt16(22), rs.IsDBNull(23)? (short)0: rs.GetInt16(23),
                                !(rs.IsDBNull(24)) && rs.GetBoolean(24), rs.IsDBNull(25) ? (short)0 : rs.GetInt16(25),rs.IsDBNull(26) ? (short)0 : rs.GetInt16(26),
                                rs.IsDBNull(27) ? (short)0 : rs.GetInt16(27), rs.IsDBNull(28) ? (short)0 : rs.GetInt16(28), rs.IsDBNull(29) ? (short)0 : rs.GetInt16(29),
                                rs.IsDBNull(30) ? (short)0 : rs.GetInt16(30), rs.IsDBNull(31) ? (short)0 : rs.GetInt16(31), rs.IsDBNull(32) ? (short)0 : rs.GetInt16(32),
                                rs.IsDBNull(33) ? (short)0 : rs.GetInt16(33));
                    }
                    rs.Close();
                    return State;
                }
            }
        }

		/// <summary>
		/// Process function for GetCraterRampSequenceState command.
		/// </summary>
		/// <returns></returns>
		public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // The weld number is read before the view is opened, so a request too short to hold it
            // fails before any view is touched.
            var weld_number = WELD_NUMBER;

            IO.MemoryMappedFile mmf;
            result.viewNumber = ViewManager.GetView(base.ViewName, out mmf);

            var state = GetState(weld_number);
            // No record is counted or written when no row was found.
            if (state == null)
                return result;
            result.recordsAffected++;

            // The state is serialized and written to the view.
            byte[] state_bytes = state.Serialize();
            mmf.Write(state_bytes, 0, state_bytes.Length);

            return result;
        }
    }
}
