/*
 * Looks up the start-power sequence state of one weld and writes each matching row into the
 * request's memory-mapped view as a serialized Entities.StartEnables record. The weld is chosen by
 * an Int32 weld number read from bytes 4–7 of the request. A weld whose StartPowerID matches no
 * row in SequenceStateList writes nothing and returns a recordsAffected of 0. NULL columns are
 * stored as 0.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetStartEnables : Command 
    {
        /// <summary>
        /// The join on WeldList.StartPowerID decides which sequence state comes back for the weld.
        /// </summary>
        private const string SQL = "SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable, " +
			                        "              SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable " +
			                        "FROM          WeldList INNER JOIN " +
			                        "   SequenceStateList ON " +
			                        "           WeldList.StartPowerID = SequenceStateList.SequenceStateID " +
			                        "WHERE        (WeldList.Weld_Number = {0})";

        /// <summary>
        /// The weld number takes up four bytes, 4 through 7, of the message.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        public GetStartEnables(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Offset 8 is the first byte after the 4-byte weld number.
            return 8;
        }

        /// <summary>
        /// BitConverter uses the device's byte order; on a little-endian device, bytes 0C 00 00 00
        /// at offset 4 give weld number 12.
        /// </summary>
        private int Weld_Number
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            // The weld number goes into the WHERE clause as decimal text; for example, 7 produces
            // Weld_Number = 7.
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, Weld_Number), DataStore.Connection))
            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile vw;

                result.viewNumber = ViewManager.GetView(ViewName, out vw);
                while (resultSet.Read())
                {
                    Entities.StartEnables item = new Entities.StartEnables();

                    object field;

                    field = resultSet["SequenceStateID"];
                    // A NULL value becomes 0. A value outside -32768..32767 makes Convert.ToInt16
                    // throw OverflowException, which stops the remaining rows.
                    item.SequenceID = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                    field = resultSet["SmartEnable"];
                    item.SmartEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                    field = resultSet["TBDEnable"];
                    item.TBDEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                    field = resultSet["SimpleEnable"];
                    item.SimpleEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                    field = resultSet["ManualEnable"];
                    item.ManualEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                    // Records are written back to back in query order, and the view is flushed
                    // after each one.
                    byte[] itemData = item.Serialize();
					vw.Write(itemData, 0, itemData.Length);
					vw.Flush();
                    result.recordsAffected++;

                }
                // Cleanup.
                resultSet.Close();
                return result;
            }
        }
    }
}
