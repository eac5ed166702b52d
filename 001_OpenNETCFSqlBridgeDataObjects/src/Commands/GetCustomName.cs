/*
 * Fetches the short description of one combination, keyed by a 16-bit reference number from the
 * request, and writes it into a shared memory view as a CustomName record. Every returned row is
 * serialized and written, but only rows with a non-null description are counted in the result.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetCustomName : Command
    {
        #region Offsets

        /// <summary>
        /// The reference number is a 2-byte Int16 in bytes 4 and 5, so the view name starts at
        /// offset 6.
        /// </summary>
        private const int FIXED_REF_NUMBER_OFFSET = 4;

        #endregion
        #region Query
        const string SQL = @"SELECT     Combinations.ShortDescription 
FROM       Combinations
WHERE      (Combinations.ComboID = {0})";

        #endregion

        public GetCustomName(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        #region Properties

        private short FixedRefNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, FIXED_REF_NUMBER_OFFSET); }
        }


        #endregion

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            using (SqlCeCommand selCommand = new SqlCeCommand(string.Format(SQL, FixedRefNumber), DataStore.Connection))
            {
                using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
                {

                    MemoryMappedFile rowView;
                    result.viewNumber = ViewManager.GetView(ViewName, out rowView);

                    while (resultSet.Read())
                    {


                        object dbVal;
                        CustomName entity = new CustomName();
						
						dbVal = resultSet["ShortDescription"];
						// A NULL description is written as an empty string rather than skipped.
						entity.ShortDescription = dbVal is System.DBNull ? string.Empty : dbVal.ToString();

                        byte[] bytes = entity.Serialize();
                        rowView.Write(bytes, 0, bytes.Length);
                        rowView.Flush();

                        // dbVal still holds the description here, so a NULL row has already gone
                        // into the view but is left out of recordsAffected; a single NULL row
                        // gives the caller a view number with a count of 0.
                        if (dbVal is System.DBNull)
                        {

                            continue;
                        }

                        result.recordsAffected++;
                    }

                    resultSet.Close();
                }

            }
            return result;
        }

    }
}
