using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Returns the short name of the custom program (a combination with ComboID 7000 or above)
    /// that one weld file runs, found through its bank combo as GetProgramDetail does. A weld
    /// that runs a standard combination gets no record.
    /// </summary>
    public class GetCustomProgramShortName : Command
    {
        /// <summary>
        /// The weld number is a 4-byte integer at byte 4; the view name follows at byte 8.
        /// </summary>
        private const int WELD_NUMBER_OFFSET = 4;

        const string SQL = @"SELECT     Combinations.ShortDescription
FROM       BankCombos INNER JOIN
           Combinations ON BankCombos.CombinationID = Combinations.ComboID INNER JOIN
           WeldList ON BankCombos.ComboNumber = WeldList.WeldComboNum
WHERE      (WeldList.Weld_Number = @WeldNumber) AND (Combinations.ComboID > 6999)";

        public GetCustomProgramShortName(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        private int WeldNumber
        {
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            using (SqlCeCommand selCommand = new SqlCeCommand(SQL, DataStore.Connection))
            {
                selCommand.Parameters.AddWithValue("@WeldNumber", WeldNumber);
                using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile rowView;
                    result.viewNumber = ViewManager.GetView(ViewName, out rowView);

                    while (resultSet.Read())
                    {
                        CustomName entity = new CustomName();
                        object dbVal = resultSet["ShortDescription"];
                        entity.ShortDescription = dbVal is System.DBNull ? string.Empty : dbVal.ToString();

                        byte[] bytes = entity.Serialize();
                        rowView.Write(bytes, 0, bytes.Length);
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
