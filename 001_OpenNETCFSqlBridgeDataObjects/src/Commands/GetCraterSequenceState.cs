/*
 * Looks up the crater sequence state linked to one weld number and writes it, serialized, into a
 * memory-mapped view. Process reads the Int32 weld number at offset 4 of the message bytes and
 * gets the view from ViewManager. It then calls the static GetState, which joins WeldList to
 * SequenceStateList and builds a CraterSequenceState from the row's 34 columns. The result carries
 * the view number, and a count of 1 when a state was written or 0 otherwise.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;
using System.Data.SqlServerCe;
using System.Data;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetCraterSequenceState : Command
    {
        #region SQL
        /// <summary>
        /// The join matches WeldList.CraterID to SequenceStateList.SequenceStateID. {0} is filled
        /// with the weld number as a plain integer. Because of SequenceStateList.*, the columns
        /// come back in that table's own order, and GetState reads them by position.
        /// </summary>
        private const string SQL = 
"SELECT  " +
"    SequenceStateList.* " +
"FROM " +
"    WeldList INNER JOIN " +
"    SequenceStateList ON  " +
"    WeldList.CraterID = SequenceStateList.SequenceStateID " +
"WHERE  " +
"    (WeldList.Weld_Number = {0})";
        #endregion

        public GetCraterSequenceState(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>
        /// The weld number occupies bytes 4 through 7 of the message as an Int32.
        /// </summary>
        const int WELD_NUMBER_OFFSET = 4;

        public override int GetViewNameOffset()
        {
            // 8 is the first byte after the Int32 weld number, which spans bytes 4 to 7.
            return 8;
        }

        private Int32 WELD_NUMBER
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        /// <summary>
        /// Returns null when no row matches. When several rows match, each one is built in turn and
        /// the last one read is returned.
        /// </summary>
        public static CraterSequenceState GetState(int weld_number)
        {
            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, weld_number), DataStore.Connection))
            {
                CraterSequenceState sps = null;
                
                using(SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    while(rs.Read())
                    {
                        // Columns are read by position, so the constructor's argument order must
                        // stay aligned with SequenceStateList's column order. Columns 0 and 1 come
                        // first, columns 2 through 5 are grouped into a short array, columns 6
                        // through 23 are Int16, column 24 is a Boolean and columns 25 through 33
                        // are Int16. A NULL column becomes 0, or false for column 24.
                        sps = new CraterSequenceState(
                                rs.IsDBNull(0) ? (Int16)0: rs.GetInt16(0),
                                rs.IsDBNull(1) ? (Int16)0: rs.GetInt16(1),
                                new short[]{
                                rs.IsDBNull(2) ? (Int16)0: rs.GetInt16(2),
                                rs.IsDBNull(3) ? (Int16)0: rs.GetInt16(3),
                                rs.IsDBNull(4) ? (Int16)0: rs.GetInt16(4),
                                rs.IsDBNull(5) ? (Int16)0: rs.GetInt16(5)},
                                rs.IsDBNull(6) ? (Int16)0: rs.GetInt16(6),
                                rs.IsDBNull(7) ? (Int16)0: rs.GetInt16(7),
                                rs.IsDBNull(8) ? (Int16)0: rs.GetInt16(8),
                                rs.IsDBNull(9) ? (Int16)0: rs.GetInt16(9),
                                rs.IsDBNull(10) ? (Int16)0: rs.GetInt16(10),
                                rs.IsDBNull(11) ? (Int16)0: rs.GetInt16(11),
                                rs.IsDBNull(12) ? (Int16)0: rs.GetInt16(12),
                                rs.IsDBNull(13) ? (Int16)0: rs.GetInt16(13),
                                rs.IsDBNull(14) ? (Int16)0: rs.GetInt16(14),
                                rs.IsDBNull(15) ? (Int16)0: rs.GetInt16(15),
                                rs.IsDBNull(16) ? (Int16)0: rs.GetInt16(16),
                                rs.IsDBNull(17) ? (Int16)0: rs.GetInt16(17),
                                rs.IsDBNull(18) ? (Int16)0: rs.GetInt16(18),
                                rs.IsDBNull(19) ? (Int16)0: rs.GetInt16(19),
                                rs.IsDBNull(20) ? (Int16)0: rs.GetInt16(20),
                                rs.IsDBNull(21) ? (Int16)0: rs.GetInt16(21),
                                rs.IsDBNull(22) ? (Int16)0: rs.GetInt16(22),
                                rs.IsDBNull(23) ? (Int16)0: rs.GetInt16(23),
                                rs.IsDBNull(24) ? false: rs.GetBoolean(24),
                                rs.IsDBNull(25) ? (Int16)0: rs.GetInt16(25),
                                rs.IsDBNull(26) ? (Int16)0: rs.GetInt16(26),
                                rs.IsDBNull(27) ? (Int16)0: rs.GetInt16(27),
                                rs.IsDBNull(28) ? (Int16)0: rs.GetInt16(28),
                                rs.IsDBNull(29) ? (Int16)0: rs.GetInt16(29),
                                rs.IsDBNull(30) ? (Int16)0: rs.GetInt16(30),
                                rs.IsDBNull(31) ? (Int16)0: rs.GetInt16(31),
                                rs.IsDBNull(32) ? (Int16)0: rs.GetInt16(32),
                                rs.IsDBNull(33) ? (Int16)0: rs.GetInt16(33));
                    }
                    rs.Close();
                }

                return sps;
            }
        }
        public override ProcessResult Process()
        {
            ProcessResult pr = new ProcessResult();

            int weld_Number = WELD_NUMBER;
            /**************************
             * Get the memory mapped file
             *****************************/
            MemoryMappedFile map;
            // The view is obtained before the query runs, so pr.viewNumber is set even when no
            // state is found.
            pr.viewNumber = ViewManager.GetView(ViewName, out map);

            // sps is null when the weld number has no crater row; then nothing is written
            // and recordsAffected stays 0.
            CraterSequenceState sps = GetState(weld_Number);
            if (sps != null)
            {
                pr.recordsAffected++;
                byte[] data = sps.Serialize();
                // The whole serialized buffer goes into the view in a single write.
                map.Write(data, 0, data.Length);
            }
           
            return pr;
        }
    }
}
