/*
 * Looks up the preflow sequence state of one weld and writes each matching row into the request's
 * memory-mapped view as a serialized Entities.PreflowEnables record. The weld is chosen by an
 * Int32 weld number read from bytes 4–7 of the request. The query follows WeldList.PreflowID into
 * SequenceStateList, so a weld with no matching state writes nothing and leaves recordsAffected at
 * 0. NULL columns are stored as 0.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetPreflowEnables : Command 
    {
        private const string SQL = "SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable, " +
			                        "              SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable " +
			                        "FROM          WeldList INNER JOIN " +
			                        "   SequenceStateList ON " +
			                        "           WeldList.PreflowID = SequenceStateList.SequenceStateID " +
			                        "WHERE        (WeldList.Weld_Number = {0})";

        /// <summary>
        /// The weld number occupies four bytes, 4 through 7, of the message.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        public GetPreflowEnables(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // Offset 8 is the first byte after the 4-byte weld number that starts at offset 4.
            return 8;
        }

        /// <summary>
        /// BitConverter uses the device's byte order; on a little-endian device, bytes 05 00 00 00
        /// at offset 4 give weld number 5.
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

            // The weld number is inserted into the WHERE clause as decimal text; for example, 12
            // produces Weld_Number = 12.
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, Weld_Number), DataStore.Connection))
            using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                MemoryMappedFile vw;

                result.viewNumber = ViewManager.GetView(ViewName, out vw);
                while (resultSet.Read())
                {
                    Entities.PreflowEnables item = new Entities.PreflowEnables();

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
