/*
 * Fetches the sequence state that a weld's Weld1ID points at. The weld number is a 32-bit value at
 * message byte 4. GetState joins WeldList to SequenceStateList on Weld1ID and builds a
 * WeldSequenceStateB from the 34 SequenceStateList columns. Process then serializes the result
 * into the memory-mapped view whose name starts at byte 8. Unlike the WeldList lookups, Process
 * opens the view before querying, so the view number is returned even when nothing is found.
 * GetState is public and static, so the lookup can run without a message.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetWeldSequenceStateB : Command
    {
        private const int WELD_NUMBER_OFFSET = 4;
        /// <summary>
        /// SequenceStateList.* means GetState reads columns by position, so it depends on the
        /// table's column order: 34 columns, indexes 0 to 33. Adding, dropping or reordering a
        /// column in the table shifts every later index. The filter uses only Weld_Number, so rows
        /// from any bank with that weld number match.
        /// </summary>
        private const string SQL = @"SELECT     SequenceStateList.* FROM       WeldList INNER JOIN SequenceStateList ON         WeldList.Weld1ID = SequenceStateList.SequenceStateID WHERE     (WeldList.Weld_Number = {0})";

        public GetWeldSequenceStateB(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The view name starts at byte 8, after the four-byte weld number read at byte 4.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 8;
        }

        /// <summary>
        /// Reads four bytes starting at byte 4, so the message must hold at least 8 bytes or
        /// BitConverter throws.
        /// </summary>
        private int WELD_NUMBER
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET);
            }
        }

        /// <summary>
        /// Returns null when the join finds no row. When it finds several, each row replaces the
        /// previous one, so the result is built from the last row the reader returns.
        /// </summary>
        public static WeldSequenceStateB GetState(int weld_number)
        {
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, weld_number), DataStore.Connection))
            {
                WeldSequenceStateB data = null;

                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    while (rs.Read())
                    {
                        // Each short column falls back to 0 when NULL, so a row with missing
                        // values still produces an entity instead of throwing.
                        short sequenceStateId = rs.IsDBNull(0)
                        ? (short) 0
                        : rs.GetInt16(0);

                        short touchSenseId = rs.IsDBNull(1)
                        ? (short) 0
                        : rs.GetInt16(1);

                        // Columns 2 to 5 form the four-element tweener array, which is why the
                        // single IDs after it start at index 6.
                        short[] tweenerId = new short[]{
                            rs.IsDBNull(2)
                            ? (short) 0
                            : rs.GetInt16(2), 
                            rs.IsDBNull(3)
                            ? (short) 0
                            : rs.GetInt16(3), 
                            rs.IsDBNull(4)
                            ? (short) 0
                            : rs.GetInt16(4), 
                            rs.IsDBNull(5)
                            ? (short) 0
                            : rs.GetInt16(5)};

                        short preflowId = rs.IsDBNull(6)
                        ? (short) 0
                        : rs.GetInt16(6);

                        short trigProgSelId = rs.IsDBNull(7)
                        ? (short) 0
                        : rs.GetInt16(7);

                        short arcStartId = rs.IsDBNull(8)
                        ? (short) 0
                        : rs.GetInt16(8);

                        short startPowerId = rs.IsDBNull(9)
                        ? (short) 0
                        : rs.GetInt16(9);

                        short startPowerRampId = rs.IsDBNull(10)
                        ? (short) 0
                        : rs.GetInt16(10);

                        short weld1Id = rs.IsDBNull(11)
                        ? (short) 0
                        : rs.GetInt16(11);

                        short weld2Id = rs.IsDBNull(12)
                        ? (short) 0
                        : rs.GetInt16(12);

                        short weld3Id = rs.IsDBNull(13)
                        ? (short) 0
                        : rs.GetInt16(13);

                        short weld4Id = rs.IsDBNull(14)
                        ? (short) 0
                        : rs.GetInt16(14);

                        short weld5Id = rs.IsDBNull(15)
                        ? (short) 0
                        : rs.GetInt16(15);

                        short weld6Id = rs.IsDBNull(16)
                        ? (short) 0
                        : rs.GetInt16(16);

                        short weld7Id = rs.IsDBNull(17)
                        ? (short) 0
                        : rs.GetInt16(17);

                        short craterRampId = rs.IsDBNull(18)
                        ? (short) 0
                        : rs.GetInt16(18);

                        short craterId = rs.IsDBNull(19)
                        ? (short) 0
                        : rs.GetInt16(19);

                        short stopRetractId = rs.IsDBNull(20)
                        ? (short) 0
                        : rs.GetInt16(20);

                        short postflowId = rs.IsDBNull(21)
                        ? (short) 0
                        : rs.GetInt16(21);

                        short errorId = rs.IsDBNull(22)
                        ? (short) 0
                        : rs.GetInt16(22);

                        short weldComboSel = rs.IsDBNull(23)
                        ? (short) 0
                        : rs.GetInt16(23);

                        // Column 24 is the only boolean in the row; NULL reads as false.
                        bool retractOverride = !rs.IsDBNull(24)
                        && rs.GetBoolean(24);

                        short trigSq1TimeClassId = rs.IsDBNull(25)
                        ? (short) 0
                        : rs.GetInt16(25);

                        short trigSq1TimeValueId = rs.IsDBNull(26)
                        ? (short) 0
                        : rs.GetInt16(26);

                        short trigSq1PowerValueId = rs.IsDBNull(27)
                        ? (short) 0
                        : rs.GetInt16(27);

                        short trigSq2TimeClassId = rs.IsDBNull(28)
                        ? (short) 0
                        : rs.GetInt16(28);

                        short trigSq2TimeValueId = rs.IsDBNull(29)
                        ? (short) 0
                        : rs.GetInt16(29);

                        short trigSq2PowerValueId = rs.IsDBNull(30)
                        ? (short) 0
                        : rs.GetInt16(30);

                        short trigSqComboSelectorId = rs.IsDBNull(31)
                        ? (short) 0
                        : rs.GetInt16(31);

                        short lVPreControlId = rs.IsDBNull(32)
                        ? (short) 0
                        : rs.GetInt16(32);

                        short lVPostControlId = rs.IsDBNull(33)
                        ? (short) 0
                        : rs.GetInt16(33);

                        // Arguments follow column indexes 0 to 33 in order, with the tweener array
                        // standing for columns 2 to 5.
                        data = new WeldSequenceStateB(sequenceStateId,
                            touchSenseId,
                            tweenerId,
                            preflowId,
                            trigProgSelId,
                            arcStartId,
                            startPowerId,
                            startPowerRampId,
                            weld1Id,
                            weld2Id,
                            weld3Id,
                            weld4Id,
                            weld5Id,
                            weld6Id,
                            weld7Id,
                            craterRampId,
                            craterId,
                            stopRetractId,
                            postflowId,
                            errorId,
                            weldComboSel,
                            retractOverride,
                            trigSq1TimeClassId,
                            trigSq1TimeValueId,
                            trigSq1PowerValueId,
                            trigSq2TimeClassId,
                             trigSq2TimeValueId,
                              trigSq2PowerValueId,
                              trigSqComboSelectorId,
                              lVPreControlId,
                              lVPostControlId);
                    }

                    rs.Close();

                    return data;
                }
            }
        }


        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();
            int weldNumber = this.WELD_NUMBER;

            MemoryMappedFile mmf;
            // The view is obtained before the lookup, so the returned view number is set even if
            // GetState finds nothing.
            res.viewNumber = ViewManager.GetView(this.ViewName, out mmf);

            WeldSequenceStateB seqstate = GetState(weldNumber);
            if (seqstate == null)
            {
                // With no row, nothing is written and recordsAffected stays 0.
                return res;
            }
            // The count goes up only after the lookup found a row.
            res.recordsAffected++;

            // GetState found a row, so the state can be serialized.
            byte[] buff = seqstate.Serialize();
            mmf.Write(buff, 0, buff.Length);

            return res;
        }       
    }
}
