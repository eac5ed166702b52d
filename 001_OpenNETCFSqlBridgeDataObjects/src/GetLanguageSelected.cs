/*
 * Reads the Language value of the RegionConfig row marked as Selected and writes it as a 2-byte
 * Int16 into the request's memory-mapped view. ExecuteScalar returns only the first column of the
 * first row, so if several rows are marked as selected, only the first one returned is used.
 */
using System;
using System.Text;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects
{
    public class GetLanguageSelected : Command
    {
        private const string SQL = "SELECT Language " + 
                                    "FROM   RegionConfig " +
                                    "WHERE  (Selected = 'True')";

        public GetLanguageSelected(Message msg)
            : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // This request reads no parameter from its message, so the offset returned is 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            
			using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
			{
				object value = command.ExecuteScalar();
				// When no row matches, ExecuteScalar returns null, which Convert.ToInt16 turns
				// into 0. A NULL Language (DBNull) makes it throw InvalidCastException instead.
				Int16 language = Convert.ToInt16(value);

                MemoryMappedFile vw;
                result.viewNumber = ViewManager.GetView(ViewName, out vw);
                // For example, language 2 produces the bytes 02 00 on a little-endian device.
                byte[] languageBytes = BitConverter.GetBytes(language);
                vw.Write(languageBytes, 0, languageBytes.Length);
                // The count is 1 whenever Process reaches this line, because exactly one value is
                // written.
                result.recordsAffected++;
			}
			return result;
        }
    }
}
