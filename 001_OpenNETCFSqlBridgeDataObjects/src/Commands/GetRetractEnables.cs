/*
 * Looks up the sequence state that a weld's StopRetractID points to and copies its ID and four
 * enable flags into a shared memory view. The weld number taken from the request drives the join
 * query. Each matching row is turned into a RetractEnables entity, serialized and written to the
 * view, and the result reports the view number and the rows written.
 */
using System.Data.SqlServerCe;
using System;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetRetractEnables : Command
    {
        #region Offsets

        /// <summary>
        /// The Int32 weld number fills bytes 4 to 7, so the view name offset is 8.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        #endregion
        #region Query
        /// <summary>
        /// The query is the same as the crater lookup except for the join column; a weld whose
        /// StopRetractID matches no sequence state yields no rows.
        /// </summary>
        const string SQL = @"SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable, 
               SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable
FROM          WeldList INNER JOIN 
    SequenceStateList ON 
           WeldList.StopRetractID = SequenceStateList.SequenceStateID
WHERE        (WeldList.Weld_Number = {0})";

        #endregion

        public GetRetractEnables(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        #region Properties

        private int Weld_Number
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }


        #endregion

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            using (SqlCeCommand selCommand = new SqlCeCommand(string.Format(SQL, this.Weld_Number), DataStore.Connection))
            {
                using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
                {

                    MemoryMappedFile rowView;
                    // The view is obtained before reading, so even zero matching rows return a
                    // view number with a count of 0.
                    result.viewNumber = ViewManager.GetView(ViewName, out rowView);

                    while (resultSet.Read())
                    {


                        object dbVal;
                        RetractEnables entity = new RetractEnables();
						
						dbVal = resultSet["SequenceStateID"];
						// NULL maps to 0 for the ID and each flag; a value outside the Int16 range
						// makes Convert.ToInt16 throw OverflowException.
						entity.SequenceID = dbVal is System.DBNull ? (short)0 : System.Convert.ToInt16(dbVal);
						
						dbVal = resultSet["SmartEnable"];
						entity.SmartEnable = dbVal is System.DBNull ? (short)0 : System.Convert.ToInt16(dbVal);
						
						dbVal = resultSet["TBDEnable"];
						entity.TBDEnable = dbVal is System.DBNull ? (short)0 : System.Convert.ToInt16(dbVal);
						
						dbVal = resultSet["SimpleEnable"];
						entity.SimpleEnable = dbVal is System.DBNull ? (short)0 : System.Convert.ToInt16(dbVal);
						
						dbVal = resultSet["ManualEnable"];
						entity.ManualEnable = dbVal is System.DBNull ? (short)0 : System.Convert.ToInt16(dbVal);

                        byte[] bytes = entity.Serialize();
                        rowView.Write(bytes, 0, bytes.Length);
                        // Flushing after each write pushes a row out before the next one is read.
                        rowView.Flush();

                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }

            }
            return result;
        }

    }
}
