/*
 * Handles a request that carries a 32-bit weld number at byte 4 and a view name after it. It loads
 * that weld's sequence state row from the local SQL CE store through the WeldList join and writes
 * the serialized state into the named memory-mapped view. Process opens the view first, then calls
 * GetState. It writes only when a row was found.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetWeldSequenceStateA : Command
    {
        /// <summary>
        /// The weld number is a 4-byte integer that follows the first four message bytes, so the
        /// view name starts at byte 8, directly after the number.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        public GetWeldSequenceStateA(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>
        /// BitConverter reads the four bytes in the machine's byte order. It throws when
        /// MessageBytes has fewer than 8 bytes.
        /// </summary>
        private int WELD_NUMBER { get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); } }

        public override int GetViewNameOffset()
        {
            // 4 + 4 = 8, so the view name is read starting at byte 8.
            return WELD_NUMBER_OFFSET + sizeof(int);
        }

        /// <summary>
        /// The query returns every SequenceStateList column of the weld's Weld1ID row, and GetState
        /// reads them by ordinal 0 to 33. The table's column order must therefore match the
        /// WeldSequenceStateA constructor's argument order.
        /// </summary>
        const string SQL =
            "SELECT     SequenceStateList.* " +
            "FROM       WeldList INNER JOIN SequenceStateList ON   " +
            "           WeldList.Weld1ID = SequenceStateList.SequenceStateID " +
            "WHERE     (WeldList.Weld_Number = @weld_number)"
            ;

        /// <summary>
        /// Runs on the shared DataStore.Connection. It returns null when no row matches, and the
        /// last row read when several rows match, because each loop pass replaces ws.
        /// </summary>
        public static WeldSequenceStateA GetState(int weld_number)
        {
            using (var cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@weld_number", weld_number);

                WeldSequenceStateA ws = null;

                // get read-only forward-only cursor
                using (var rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    while (rs.Read())
                    {
                        // A NULL column becomes 0, or false for column 24, the only boolean read.
                        // Columns 2 to 5 are packed into one four-element array argument.
                        ws = new WeldSequenceStateA(

                            rs.IsDBNull(0)? (short)0 : rs.GetInt16(0),
                            rs.IsDBNull(1)? (short)0 : rs.GetInt16(1),
                            new short[4] { 
                                rs.IsDBNull(2)? (short)0 : rs.GetInt16(2),
                                rs.IsDBNull(3)? (short)0 : rs.GetInt16(3),
                                rs.IsDBNull(4)? (short)0 : rs.GetInt16(4),
                                rs.IsDBNull(5)? (short)0 : rs.GetInt16(5)
                            },
                        
                            rs.IsDBNull(6)? (short)0 : rs.GetInt16(6),
                            rs.IsDBNull(7)? (short)0 : rs.GetInt16(7),
                            rs.IsDBNull(8)? (short)0 : rs.GetInt16(8),

                            rs.IsDBNull(9)? (short)0 : rs.GetInt16(9),
                            rs.IsDBNull(10)? (short)0 : rs.GetInt16(10),
 
                            rs.IsDBNull(11)? (short)0 : rs.GetInt16(11),
                            rs.IsDBNull(12)? (short)0 : rs.GetInt16(12),
                            rs.IsDBNull(13)? (short)0 : rs.GetInt16(13),
                            rs.IsDBNull(14)? (short)0 : rs.GetInt16(14),
                            rs.IsDBNull(15)? (short)0 : rs.GetInt16(15),
                            rs.IsDBNull(16)? (short)0 : rs.GetInt16(16),
                            rs.IsDBNull(17)? (short)0 : rs.GetInt16(17),
                            rs.IsDBNull(18)? (short)0 : rs.GetInt16(18),

                            rs.IsDBNull(19)? (short)0 : rs.GetInt16(19),
                            rs.IsDBNull(20)? (short)0 : rs.GetInt16(20),
                            rs.IsDBNull(21)? (short)0 : rs.GetInt16(21),
                            rs.IsDBNull(22)? (short)0 : rs.GetInt16(22),

                            rs.IsDBNull(23)? (short)0 : rs.GetInt16(23),
                            rs.IsDBNull(24)? false    : rs.GetBoolean(24),
                            rs.IsDBNull(25)? (short)0 : rs.GetInt16(25),

                            rs.IsDBNull(26)? (short)0 : rs.GetInt16(26),
                            rs.IsDBNull(27)? (short)0 : rs.GetInt16(27),
                            rs.IsDBNull(28)? (short)0 : rs.GetInt16(28),
 
                            rs.IsDBNull(29)? (short)0 : rs.GetInt16(29),
                            rs.IsDBNull(30)? (short)0 : rs.GetInt16(30),
                            rs.IsDBNull(31)? (short)0 : rs.GetInt16(31),
                            rs.IsDBNull(32)? (short)0 : rs.GetInt16(32),
                            rs.IsDBNull(33)? (short)0 : rs.GetInt16(33)
                        );
                    }

                    rs.Close();

                    return ws;
                }
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult processResult = new ProcessResult();

            int weld_number = WELD_NUMBER;

            MemoryMappedFile mmf;

            // The view is opened before the query, so viewNumber is reported even when no weld
            // state is found.
            processResult.viewNumber = ViewManager.GetView(ViewName, out mmf);

            var ws = GetState(weld_number);

            // When GetState finds nothing, ws is null and nothing is counted or written.
            if (ws == null)
                return processResult;

            // At most one record is counted, since GetState yields a single object.
            processResult.recordsAffected++;

            // The serialized state is written from index 0 of the buffer for its full length.
            byte[] buffer = ws.Serialize();
            mmf.Write(buffer, 0, buffer.Length);

            return processResult;
        }
    }
}
