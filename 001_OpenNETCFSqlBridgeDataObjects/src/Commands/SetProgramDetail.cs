/*
 * Updates the short description, author and long description of Combinations rows for one process
 * program. Process reads a 154-byte ProgramDetailWrite from the view named in the message. Only
 * the program id is formatted into the SQL. The three text values are bound as parameters after
 * their NUL padding is trimmed. The program id is returned as newId, and the number of updated
 * rows as recordsAffected.
 */
using System;

using System.Data.Common;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetProgramDetail : Command
    {
        /// <summary>
        /// Only {0} is formatted in, and the three text columns take @ parameters.
        /// </summary>
        private const string UPDATE_SQL = @"UPDATE    Combinations
SET       ShortDescription = @ShortDescription, Author = @Author, LongDescription = @LongDescription
WHERE     (ProcessProgramID = {0})";

        /// <summary>
        /// The Int16 program id in the message takes bytes 4 and 5.
        /// </summary>
        private const int PROCESS_PROGRAM_ID_OFFSET = 4;

        public SetProgramDetail(Message msg)
            : base(msg.MessageBytes)
        {
        } 

        #region properties

        private short ProcessProgramID
        {
            get
            {
                return BitConverter.ToInt16(MessageBytes, PROCESS_PROGRAM_ID_OFFSET);
            }
        }
        #endregion
        #region Overrides

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            // get the view

            OpenNETCF.IO.MemoryMappedFile view;
            // Exactly 154 bytes are read from the view and passed to
            // ProgramDetailWrite.Deserialize.
            result.viewNumber = ViewManager.GetView(ViewName, out view);

            // get the serialized entity size
            byte[] data = new byte[154];

            // read it from the view
            view.Read(data, 0, data.Length);

            // create the entity
            ProgramDetailWrite pdentity = ProgramDetailWrite.Deserialize(data);

			
			string sql = string.Empty;

			// The program id from the entity is what the WHERE clause uses.
			sql = string.Format(UPDATE_SQL,
				pdentity.ProcessProgramIDent);

			result.newId = pdentity.ProcessProgramIDent;

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // Each string is trimmed of NUL characters at both ends, so padding from the
                // fixed-width fields is not stored.
                cmd.Parameters.AddWithValue("@ShortDescription", pdentity.ShortName.Trim('\0'));
                cmd.Parameters.AddWithValue("@Author", pdentity.Author.Trim('\0'));
                cmd.Parameters.AddWithValue("@LongDescription", pdentity.LongDescriptionBlob.Trim('\0'));
                // Every Combinations row with this program id is updated, so the count can be more
                // than 1.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }


            return result;
        }

        public override int GetViewNameOffset()
        {
            // Byte 6 comes right after the two-byte field at offset 4.
            return 6;
        }
        #endregion
    }
}
