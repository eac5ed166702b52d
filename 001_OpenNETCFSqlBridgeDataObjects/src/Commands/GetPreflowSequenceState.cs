/*
 * Answers a message asking for the preflow sequence state of one weld. Process reads the weld
 * number from the message bytes and gets a memory-mapped view from ViewManager. GetState then runs
 * a query that joins WeldList to SequenceStateList on PreflowID and builds a PreflowSequenceState
 * from the row. Process serializes that state into the view. GetState is static and uses the
 * shared DataStore.Connection, so it needs no command instance. recordsAffected goes up by one
 * only when a row is found.
 */
using System;
using System.Collections.Generic;
using OpenNETCF.WindowsCE.Messaging;
using SQLResultSet = System.Data.SqlServerCe.SqlCeResultSet;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetPreflowSequenceState : Command
    {
		/// <summary>
		/// Byte offset of the weld number in the message. The number takes bytes 4 to 7, which is
		/// why the view name starts at 8.
		/// </summary>
		const int WELD_NUMBER_OFFSET = 4;
		/// <summary>
		/// string.Format puts the weld number into the query as a decimal literal. Because the
		/// query selects SequenceStateList.*, the ordinals 0 to 33 read below depend on that
		/// table's column order.
		/// </summary>
		const string SQL = @"SELECT     SequenceStateList.* FROM       WeldList INNER JOIN SequenceStateList ON         WeldList.PreflowID = SequenceStateList.SequenceStateID WHERE     (WeldList.Weld_Number = {0})";

        /// <summary>
        /// Keeps only the raw message bytes. The weld number is read from them again each time
        /// WELD_NUMBER is accessed.
        /// </summary>
        public GetPreflowSequenceState(Message msg)
            : base(msg.MessageBytes)
        {
        }

		/// <summary>
		/// The view name starts 8 bytes into the message, after the 4-byte weld number read at
		/// offset 4.
		/// </summary>
		public override int GetViewNameOffset()
		{
			return 8;		//Offset to View Name
		}

		/// <summary>
		/// Reads bytes 4 to 7 with BitConverter in the platform's byte order. ToInt32 throws if the
		/// message is shorter than 8 bytes.
		/// </summary>
		int WELD_NUMBER
		{
			get
			{
				return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET);
			}
		}

		/// <summary>
		/// Returns null when no row matches. If several rows match, each one is built in turn and
		/// only the last one read is returned.
		/// </summary>
		public static PreflowSequenceState GetState(int weld_number)
		{
            using (var command = new SqlCeCommand(string.Format(SQL, weld_number), DataStore.Connection))
            {
                var preflowSequenceStates = new List<PreflowSequenceState>();
                PreflowSequenceState preflowSequenceState = null;

                using (SQLResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    while (resultSet.Read())
                    {
                        // Each NULL column becomes 0, so the constructor always gets a full set of
                        // values. For example, a NULL in ordinal 7 gives gasFlowRate 0.
                        var wireTypeID = resultSet.IsDBNull(0) ? (short)0 : resultSet.GetInt16(0);
                        var wireSizeID = resultSet.IsDBNull(1) ? (short)0 : resultSet.GetInt16(1);
                        // The four alloy IDs come from consecutive ordinals 2 to 5.
                        var wireAlloyID = new short[4];

						wireAlloyID[0] = resultSet.IsDBNull(2) ? (short)0 : resultSet.GetInt16(2);
						wireAlloyID[1] = resultSet.IsDBNull(3) ? (short)0 : resultSet.GetInt16(3);
						wireAlloyID[2] = resultSet.IsDBNull(4) ? (short)0 : resultSet.GetInt16(4);
						wireAlloyID[3] = resultSet.IsDBNull(5) ? (short)0 : resultSet.GetInt16(5);

                        var gasID = resultSet.IsDBNull(6) ? (short)0 : resultSet.GetInt16(6);
                        var gasFlowRate = resultSet.IsDBNull(7) ? (short)0 : resultSet.GetInt16(7);
                        var voltage = resultSet.IsDBNull(8) ? (short)0 : resultSet.GetInt16(8);
                        var squeeze = resultSet.IsDBNull(9) ? (short)0 : resultSet.GetInt16(9);
                        var wireRetract = resultSet.IsDBNull(10) ? (short)0 : resultSet.GetInt16(10);
                        var wireFeedback = resultSet.IsDBNull(11) ? (short)0 : resultSet.GetInt16(11);
                        var torch = resultSet.IsDBNull(12) ? (short)0 : resultSet.GetInt16(12);
                        var flowRampUp = resultSet.IsDBNull(13) ? (short)0 : resultSet.GetInt16(13);
                        var squeezeDelay = resultSet.IsDBNull(14) ? (short)0 : resultSet.GetInt16(14);
                        var flowRampTimer = resultSet.IsDBNull(15) ? (short)0 : resultSet.GetInt16(15);
                        var spare = resultSet.IsDBNull(16) ? (short)0 : resultSet.GetInt16(16);
                        var heatValue = resultSet.IsDBNull(17) ? (short)0 : resultSet.GetInt16(17);
                        var pulseCount = resultSet.IsDBNull(18) ? (short)0 : resultSet.GetInt16(18);
                        var pulseValue = resultSet.IsDBNull(19) ? (short)0 : resultSet.GetInt16(19);
                        var start = resultSet.IsDBNull(20) ? (short)0 : resultSet.GetInt16(20);
                        var down = resultSet.IsDBNull(21) ? (short)0 : resultSet.GetInt16(21);
                        var finish = resultSet.IsDBNull(22) ? (short)0 : resultSet.GetInt16(22);
                        var removeRetract = resultSet.IsDBNull(23) ? (short)0 : resultSet.GetInt16(23);
                        // Ordinal 24 is the only boolean. The && short-circuits on NULL and yields
                        // false, so GetBoolean is never called on a NULL value.
                        var touchOut = !resultSet.IsDBNull(24) && resultSet.GetBoolean(24);
                        var spare0 = (resultSet.IsDBNull(25) ? (short)0 : resultSet.GetInt16(25));
                        var spare1 = (resultSet.IsDBNull(26) ? (short)0 : resultSet.GetInt16(26));

                        var arcStartDwellTimer = (resultSet.IsDBNull(27) ? (short)0 : resultSet.GetInt16(27));
                        var arcStartAmperageTimer = (resultSet.IsDBNull(28) ? (short)0 : resultSet.GetInt16(28));
                        var arcStartAmperage = (resultSet.IsDBNull(29) ? (short)0 : resultSet.GetInt16(29));
                        var arcStartVoltage = (resultSet.IsDBNull(30) ? (short)0 : resultSet.GetInt16(30));
                        var runInAmperage = (resultSet.IsDBNull(31) ? (short)0 : resultSet.GetInt16(31));
                        var runInVoltage = (resultSet.IsDBNull(32) ? (short)0 : resultSet.GetInt16(32));
                        var arcEndDwellTimer = (resultSet.IsDBNull(33) ? (short)0 : resultSet.GetInt16(33));

                        // Arguments are matched by position. Almost all of them are shorts, so
                        // swapping two would compile without error and put values in the wrong
                        // fields.
                        preflowSequenceState = new PreflowSequenceState(
                            wireTypeID,
                            wireSizeID,
                            wireAlloyID,
                            gasID,
                            gasFlowRate,
                            voltage,
                            squeeze,
                            wireRetract,
                            wireFeedback,
                            torch,
                            flowRampUp,
                            squeezeDelay,
                            flowRampTimer,
                            spare,
                            heatValue,
                            pulseCount,
                            pulseValue,
                            start,
                            down,
                            finish,
                            removeRetract,
                            touchOut,
                            spare0,
                            spare1,
                            arcStartDwellTimer,
                            arcStartAmperageTimer,
                            arcStartAmperage,
                            arcStartVoltage,
                            runInAmperage,
                            runInVoltage,
                            arcEndDwellTimer);
                    }

                    resultSet.Close();
                }
                return preflowSequenceState;
            }
		}

		/// <summary>
		/// The view number is stored in the result before the query runs. It is therefore reported
		/// even when no row matches and nothing is written.
		/// </summary>
		public override ProcessResult Process()
		{
			ProcessResult ipr = new ProcessResult();

			int weld_number = WELD_NUMBER;

			MemoryMappedFile mmf;
			ipr.viewNumber = ViewManager.GetView(ViewName, out mmf);

			// If no row matched, state is null and nothing is counted or written to the view.
			PreflowSequenceState state = GetState(weld_number);
			if (state == null)
				return ipr;
			ipr.recordsAffected += 1;

			byte[] data = state.Serialize();
			// Writes the whole serialized state through the view's memory-mapped file. This method
			// does not set the write position.
			mmf.Write(data, 0, data.Length);

			return ipr;
		}
	}
}
