/*
 * Reads the enable flags of the sequence state that a weld's StartPowerRampID refers to, joining
 * WeldList to SequenceStateList, and writes them to the view as StartRampEnables records. The weld
 * number comes from the request. Each matching row becomes one record holding the state id and its
 * Smart, TBD, Simple and Manual enables. A weld number with no row, or one whose StartPowerRampID
 * matches no sequence state, yields no record.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Returns the enable flags of the sequence state that a weld's StartPowerRampID points to.
    /// </summary>
    public class GetStartRampEnables : Command
    {
        private const string SQL = "SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable, " +
                                   "              SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable " +
                                   "FROM          WeldList INNER JOIN " +
                                   "   SequenceStateList ON " +
                                   "           WeldList.StartPowerRampID = SequenceStateList.SequenceStateID " +
                                   "WHERE        (WeldList.Weld_Number = @weldNumber)";

        /// <summary>
        /// The weld number is an Int32 at byte 4 of the request, so the view name starts at 8.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        public GetStartRampEnables(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // The weld number's offset, 4, plus its 4 bytes.
            return 8;
        }

        private int Weld_Number
        {
            // Needs at least 8 message bytes. A shorter message makes BitConverter throw, and the
            // service answers with recordsAffected -1.
            get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@weldNumber", Weld_Number);
                using (SqlCeResultSet resultSet = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    MemoryMappedFile vw;
                    // The view is opened even when nothing matches, so the caller always gets a
                    // view number and checks recordsAffected.
                    result.viewNumber = ViewManager.GetView(ViewName, out vw);

                    // One 10-byte record per matching row; a NULL column is sent as 0.
                    while (resultSet.Read())
                    {
                        Entities.StartRampEnables item = new Entities.StartRampEnables();
                        object field;

                        field = resultSet["SequenceStateID"];
                        // SequenceID is the SequenceStateID of the joined row, which equals the
                        // weld's StartPowerRampID. This lets the caller tell which state the flags
                        // belong to.
                        item.SequenceID = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
                        field = resultSet["SmartEnable"];
                        item.SmartEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
                        field = resultSet["TBDEnable"];
                        item.TBDEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
                        field = resultSet["SimpleEnable"];
                        item.SimpleEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);
                        field = resultSet["ManualEnable"];
                        item.ManualEnable = field is DBNull ? (Int16)0 : Convert.ToInt16(field);

                        byte[] itemData = item.Serialize();
                        vw.Write(itemData, 0, itemData.Length);
                        vw.Flush();
                        // Five Int16 fields make each record 10 bytes, so the caller reads
                        // recordsAffected times 10 bytes from the view. For example, 1 row gives
                        // 10 bytes.
                        result.recordsAffected++;
                    }
                    resultSet.Close();
                }
            }
            return result;
        }
    }
}
