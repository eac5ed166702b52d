/*
 * Reads one combination's short description, date, author and long description by a 16-bit
 * reference number. It writes them into a shared memory view as a CustomText record. The request
 * layout matches the custom name lookup, and the result reports the view number and the number of
 * rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetCustomText : Command
    {
        #region Offsets

        private const int FIXED_REF_NUMBER_OFFSET = 4;

        #endregion
        #region Query
        const string SQL = @"SELECT     ShortDescription, [Date], Author, LongDescription 
FROM       Combinations
WHERE      (ComboID = {0})";

        #endregion

        public GetCustomText(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        #region Properties

        private short FixedRefNumber
        {
            // Bytes 4 and 5 hold the Int16 combination ID; the view name follows at byte 6.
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
                        CustomText entity = new CustomText();
						
						dbVal = resultSet["ShortDescription"];
						entity.ShortDescription = dbVal is System.DBNull ? string.Empty : dbVal.ToString();
						
						dbVal = resultSet["Date"];
						// The Date column is cast straight to DateTime, so a non-null value of
						// another type throws InvalidCastException; NULL gives a newly constructed
						// SystemTime.
						entity.TimeStamp = dbVal is System.DBNull ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((System.DateTime)dbVal);
						
						dbVal = resultSet["Author"];
						entity.Author = dbVal is System.DBNull ? string.Empty : dbVal.ToString();
						
						dbVal = resultSet["LongDescription"];
						entity.LongDescriptionBlob = dbVal is System.DBNull ? string.Empty : dbVal.ToString();

                        byte[] bytes = entity.Serialize();
                        // Exactly 152 bytes are requested from the serialized array, whatever
                        // length Serialize returns, so any change to the CustomText layout must
                        // keep this count in step.
                        rowView.Write(bytes, 0, 152);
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
