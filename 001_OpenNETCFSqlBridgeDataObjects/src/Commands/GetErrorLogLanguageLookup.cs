/*
 * Looks up localized error messages for the language given in the request, keeping only error
 * types that occur in ErrorLog. Each matching row is serialized as an ErrorLogLanguageLookup
 * record and written in turn into the shared-memory view named by ViewName. The number of records
 * written goes into recordsAffected.
 */
using System;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetErrorLogLanguageLookup : Command
	{
		private const int LANGUAGE_OFFSET = 4;
		private const string SQL = "SELECT        ErrorLanguageLookup.ID, ErrorLanguageLookup.ErrorLogMessage " +
			"FROM          ErrorLanguageLookup INNER JOIN" +
			"    ErrorLog ON            ErrorLanguageLookup.ID = ErrorLog.[Error Type] " +
			"WHERE        (ErrorLanguageLookup.Language = @language)";

		public GetErrorLogLanguageLookup(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// The view name starts at byte 8, after the 4-byte language value that begins at
			// offset 4.
			return 8;
		}

		private int Language
		{
			get
			{
				// Reads 4 bytes at offset 4 as a little- or big-endian Int32, depending on the
				// platform's BitConverter byte order.
				return BitConverter.ToInt32(this.MessageBytes, LANGUAGE_OFFSET);
			}
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

			using (System.Data.SqlServerCe.SqlCeCommand cmd = new System.Data.SqlServerCe.SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@language", this.Language);
                // Because of the INNER JOIN with ErrorLog, a lookup row is returned once for each
                // log entry of that type. For example, three logged errors of type 5 write three
                // identical records for ID 5.
                using (System.Data.SqlServerCe.SqlCeResultSet rs = cmd.ExecuteResultSet(System.Data.SqlServerCe.ResultSetOptions.Insensitive))
                {
                    OpenNETCF.IO.MemoryMappedFile mappedFile;
				    // open view to write to
				    result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);
				    // write the error messages to the view
				    while (rs.Read())
				    {
					    // create error message lookup object
					    ErrorLogLanguageLookup ell = new ErrorLogLanguageLookup();
					    // read data into object
					    object o;
					    o = rs["ID"];
					    ell.ErrorType = (o is System.DBNull) ? (short)0 : Convert.ToInt16(o);
					    o = rs["ErrorLogMessage"];
					    ell.ErrorBlob = (o is System.DBNull) ? String.Empty : Convert.ToString(o);
					    // serialize data
					    byte[] bytes = ell.Serialize();
					    // write data to view
					    mappedFile.Write(bytes, 0, bytes.Length);
					    // update count of lines
					    result.recordsAffected++;
				    }
                    rs.Close();
                }
			}
			return result;
		}
	}
}
