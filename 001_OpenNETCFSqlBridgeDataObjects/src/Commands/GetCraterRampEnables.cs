/*
 * Looks up the crater ramp sequence state for one weld. The weld number is read from the request
 * bytes, and WeldList is joined to SequenceStateList on CraterRampID. Each resulting row's state
 * ID and four enable flags are serialized as a CraterRampEnables entry and written to the
 * memory-mapped view from ViewManager.GetView. The ProcessResult returns that view number and the
 * number of entries written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands 
{
    public class GetCraterRampEnables : Command 
    {
        /// <summary>
        /// Weld_Number occupies bytes 4..7 of MessageBytes as an Int32, so GetViewNameOffset
        /// returns 8, the first byte after it.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;
        private const string SQL = @"SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable, 
              SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable
FROM          WeldList INNER JOIN
                 SequenceStateList ON 
                 WeldList.CraterRampID = SequenceStateList.SequenceStateID
WHERE        (WeldList.Weld_Number = {0})";
        
        public GetCraterRampEnables(Message msg)
            : base(msg.MessageBytes) 
        {
        }

        #region -- Interface overrides --

        public override int GetViewNameOffset() 
        { 
            return 8; 
        }

        private int Weld_Number { get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }}
        


        public override ProcessResult Process() 
        {
            ProcessResult rVal = new ProcessResult();
            // For weld number 12 the WHERE clause becomes (WeldList.Weld_Number = 12). Every
            // joined row is written, so several matching WeldList rows produce several entries.
            using (SqlCeCommand selectCommand = new SqlCeCommand(String.Format(SQL, Weld_Number), DataStore.Connection))
            using (SqlCeResultSet resultSet = selectCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                rVal.viewNumber = ViewManager.GetView(base.ViewName, out file);

                while (resultSet.Read())
                {
                    CraterRampEnables entry = new CraterRampEnables();

                    object tmp;
                    tmp = resultSet["SequenceStateID"];
                    // Each value defaults to 0 when null. Values beyond the Int16 range make
                    // Convert.ToInt16 throw OverflowException.
                    entry.SequenceID = tmp is DBNull ? (Int16) 0 : Convert.ToInt16(tmp);

                    tmp = resultSet["SmartEnable"];
                    entry.SmartEnable = tmp is DBNull ? (Int16)0 : Convert.ToInt16(tmp);

                    tmp = resultSet["TBDEnable"];
                    entry.TBDEnable = tmp is DBNull ? (Int16)0 : Convert.ToInt16(tmp);

                    tmp = resultSet["SimpleEnable"];
                    entry.SimpleEnable = tmp is DBNull ? (Int16)0 : Convert.ToInt16(tmp);

                    tmp = resultSet["ManualEnable"];
                    entry.ManualEnable = tmp is DBNull ? (Int16)0 : Convert.ToInt16(tmp);
                    // Each entry is flushed right after it is written. recordsAffected counts
                    // entries and stays 0 when the weld has no match.
                    byte[] data = entry.Serialize();
                    file.Write(data, 0, data.Length);
                    file.Flush();
                    rVal.recordsAffected++;
                }
                resultSet.Close();

                return rVal;
            }
        }

        #endregion
    }
}
