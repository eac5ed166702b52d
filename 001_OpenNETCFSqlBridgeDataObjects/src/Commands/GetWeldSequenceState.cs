/*
 * Reads the weld sequence state of one weld, joining WeldList to SequenceStateList through
 * Weld1ID, and writes it into a memory view. The weld number comes from bytes 4 to 7 of the
 * request. The static GetState runs the query, maps the 34 columns by position into a
 * WeldSequenceState and returns it. Process fetches the view first and calls GetState with the
 * weld number. It writes one serialized record only when a state was returned, leaving
 * recordsAffected at 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetWeldSequenceState : Command
    {
        public GetWeldSequenceState(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The view name starts at byte 8 of the request, after the weld number read at bytes 4 to
        /// 7.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 8;
        }

        const int WELD_NUMBER_OFFSET = 4;
        /// <summary>
        /// BitConverter uses the machine's byte order. On a little-endian device, bytes 0C 00 00 00
        /// give 12, and the query then filters on WeldList.Weld_Number = 12. A request shorter than
        /// 8 bytes makes the read throw.
        /// </summary>
        private int WELD_NUMBER
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        /// <summary>
        /// The join goes through Weld1ID, where the start-ramp command uses StartPowerRampID.
        /// SequenceStateList.* yields the table's columns in table order, and the ordinals 0 to 33
        /// below depend on that order.
        /// </summary>
        const string SQL = @"SELECT     SequenceStateList.* FROM       WeldList INNER JOIN SequenceStateList ON         WeldList.Weld1ID = SequenceStateList.SequenceStateID WHERE     (WeldList.Weld_Number = {0})";

        /// <summary>
        /// Returns the last matching row, or null when the weld number has no row; Process then
        /// writes no record.
        /// </summary>
        public static WeldSequenceState GetState(int weld_number)
        {
            // The integer is formatted straight into the query text, so the filter becomes a
            // numeric literal such as Weld_Number = 12.
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, weld_number), DataStore.Connection))
            {
                List<WeldSequenceState> states = new List<WeldSequenceState>();
                WeldSequenceState state = null;
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (rs.Read())
                    {
                        // retrieve all nullable columns (reason they are nullable is due to schema merging)                        

                        short sequenceID = rs.IsDBNull(0) ? (short)0 : rs.GetInt16(0);
                        short motionPortNumber = rs.IsDBNull(1) ? (short)0 : rs.GetInt16(1);
                        // Ordinals 2 to 5 go into the four profile determinant slots in that
                        // order.
                        short[] profileDeterminant = new short[4];
                        profileDeterminant[0] = rs.IsDBNull(2) ? (short)0 : rs.GetInt16(2);
                        profileDeterminant[1] = rs.IsDBNull(3) ? (short)0 : rs.GetInt16(3);
                        profileDeterminant[2] = rs.IsDBNull(4) ? (short)0 : rs.GetInt16(4);
                        profileDeterminant[3] = rs.IsDBNull(5) ? (short)0 : rs.GetInt16(5);

                        short parameterNumber = rs.IsDBNull(6) ? (short)0 : rs.GetInt16(6);
                        short inductanceAverage = rs.IsDBNull(7) ? (short)0 : rs.GetInt16(7);
                        short inductancePercentilePower = rs.IsDBNull(8) ? (short)0 : rs.GetInt16(8);
                        short pressureOrProcessVelocity = rs.IsDBNull(9) ? (short)0 : rs.GetInt16(9);
                        short realMotion = rs.IsDBNull(10) ? (short)0 : rs.GetInt16(10);

                        short voltageMax = rs.IsDBNull(11) ? (short)0 : rs.GetInt16(11);
                        short voltageMin = rs.IsDBNull(12) ? (short)0 : rs.GetInt16(12);
                        short voltageSetpoint = rs.IsDBNull(13) ? (short)0 : rs.GetInt16(13);
                        short currentMax = rs.IsDBNull(14) ? (short)0 : rs.GetInt16(14);
                        short currentMin = rs.IsDBNull(15) ? (short)0 : rs.GetInt16(15);

                        short currentSetpoint = rs.IsDBNull(16) ? (short)0 : rs.GetInt16(16);
                        short processControl = rs.IsDBNull(17) ? (short)0 : rs.GetInt16(17);
                        short stickavoid = rs.IsDBNull(18) ? (short)0 : rs.GetInt16(18);
                        short burnback = rs.IsDBNull(19) ? (short)0 : rs.GetInt16(19);
                        short finalVelocity = rs.IsDBNull(20) ? (short)0 : rs.GetInt16(20);

                        short ignoreArcOut = rs.IsDBNull(21) ? (short)0 : rs.GetInt16(21);
                        short linearVelocity = rs.IsDBNull(22) ? (short)0 : rs.GetInt16(22);

                        short ignoreArcOut2 = rs.IsDBNull(23) ? (short)0 : rs.GetInt16(23);
                        bool limitVelocity = rs.IsDBNull(24) ? false : rs.GetBoolean(24);
                        short plasma = rs.IsDBNull(25) ? (short)0 : rs.GetInt16(25);

                        short probeCheck = rs.IsDBNull(26) ? (short)0 : rs.GetInt16(26);
                        short sensingVelocity = rs.IsDBNull(27) ? (short)0 : rs.GetInt16(27);
                        short recoveryVelocity = rs.IsDBNull(28) ? (short)0 : rs.GetInt16(28);
                        short skipMotion = rs.IsDBNull(29) ? (short)0 : rs.GetInt16(29);
                        short time = rs.IsDBNull(30) ? (short)0 : rs.GetInt16(30);

                        short timer1 = rs.IsDBNull(31) ? (short)0 : rs.GetInt16(31);
                        short timer2 = rs.IsDBNull(32) ? (short)0 : rs.GetInt16(32);
                        short weldProcess = rs.IsDBNull(33) ? (short)0 : rs.GetInt16(33);

                        // The 31 arguments follow the read order, with the determinant array in
                        // third place standing for ordinals 2 to 5.
                        state = new WeldSequenceState(
                            sequenceID, motionPortNumber, profileDeterminant, parameterNumber,
                            inductanceAverage, inductancePercentilePower, pressureOrProcessVelocity,
                            realMotion, voltageMax, voltageMin, voltageSetpoint, currentMax, currentMin,
                            currentSetpoint, processControl, stickavoid, burnback, finalVelocity,
                            ignoreArcOut, linearVelocity, ignoreArcOut2, limitVelocity, plasma, 
                            probeCheck, sensingVelocity, recoveryVelocity, skipMotion, time, 
                            timer1, timer2, weldProcess);
                    }
                    rs.Close();
                    // Returning inside the using blocks still disposes the result set and the
                    // command.
                    return state;
                }
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            // The weld number is read once and passed to GetState, which works only from that
            // parameter and does not touch the request bytes.
            int weld_number = WELD_NUMBER;

            // get the view and initialize it
            MemoryMappedFile mf;
            // The view is obtained before the database lookup, so a weld with no matching row
            // still yields a view number.
            results.viewNumber = ViewManager.GetView(ViewName, out mf);

            // get the state from the DB
            WeldSequenceState state = GetState(weld_number);
            if (state == null)
            {
                return results;
            }
            // Counted as one record when a row matched.
            results.recordsAffected++;

            // serialize it into the view
            byte[] buffer = state.Serialize();
            mf.Write(buffer, 0, buffer.Length);

            return results;
        }        
    }
}
