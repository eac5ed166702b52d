/*
 * Looks up the adaptive modes stored for one process and writes them into a shared memory-mapped
 * view. The process number comes from the Int16 at byte 4 of the message and is formatted into the
 * query. Each row becomes an AllAdaptiveModes entity tagged with that process number. The entity
 * is serialized and appended to the view that ViewManager returns for the message's view name. The
 * result carries that view's number and how many records were written.
 */
using System;

using System.Data.Common;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetAllAdaptiveModes : Command
    {
		/// <summary>
		/// The process number is inserted with String.Format as a plain decimal number, so
		/// ProcessName is compared against that number.
		/// </summary>
		private const string SQL = @"SELECT     Mode, Description FROM       AdaptiveMode WHERE      (ProcessName = {0})";

        /// <summary>
        /// The Int16 process number takes bytes 4 and 5 of MessageBytes.
        /// </summary>
        private const int c_processNumberOffset = 4;

        public GetAllAdaptiveModes(Message msg)
            : base(msg.MessageBytes)
        { 
        }

        public override int GetViewNameOffset()
        {
            // Byte 6 is the first byte after the two-byte process number that starts at offset 4.
            return 6;
        }

        #region properties

 
        private short ProcessNumber
        {
            get
            {
                // BitConverter uses the machine's byte order; on a little-endian device, bytes
                // 0x03 0x00 at offsets 4–5 give 3.
                return BitConverter.ToInt16(MessageBytes, c_processNumberOffset);
            }
        }
        #endregion
        #region Overrides

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

			string sql = String.Format(SQL, this.ProcessNumber);

			using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Sensitive))
			{
				// get the view
				OpenNETCF.IO.MemoryMappedFile view;
				// The view is fetched once before the loop, so every row is appended in turn to
				// the same view.
				result.viewNumber = ViewManager.GetView(ViewName, out view);
				while (rs.Read())
				{
					//create a pq entity
					AllAdaptiveModes entity = new AllAdaptiveModes();
					entity.ProcessIDent = this.ProcessNumber;

					//populate the entity
					object objValue = rs["Mode"];
					// A NULL Mode becomes 0, and Convert.ToUInt16 throws OverflowException for
					// values outside 0..65535.
					entity.AdaptiveModeID = (objValue is DBNull) ? Convert.ToUInt16(0) : Convert.ToUInt16(objValue);
					objValue = rs["Description"];
					entity.Name = (objValue is DBNull) ? string.Empty : objValue.ToString();

					// serialize it
					byte[] data = entity.Serialize();

					// append it to the view
					view.Write(data, 0, data.Length);
					// Each record is flushed as soon as it is written.
					view.Flush();

					// increment the count
					result.recordsAffected++;
				}
				rs.Close();
				// When no rows match, the view gets no writes and recordsAffected stays 0.
				return result;
			}
        }
        #endregion
    }
}
