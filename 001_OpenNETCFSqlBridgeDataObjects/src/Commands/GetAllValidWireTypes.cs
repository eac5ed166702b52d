/*
 * Lists each wire type that appears in Combinations with a given Visible value and writes it into
 * a memory-mapped view. The Int32 at byte 4 of the message is formatted into a DISTINCT join
 * query, so a wire type used by several combinations appears only once. Each row becomes an
 * AllValidWireTypes entity. The entity is serialized and appended to the view named in the
 * message, and the view's number and the row count go back in the ProcessResult.
 */
using System;

using System.Data.Common;
using System.Data.SqlServerCe;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetAllValidWireTypes : Command
    {
		/// <summary>
		/// DISTINCT collapses the join so each WireTypeID and name pair is returned once, however
		/// many visible combinations use it.
		/// </summary>
		private const string SQL = @"SELECT DISTINCT WireType.WireTypeID, WireType.[Metal Name] FROM            WireType INNER JOIN
                      Combinations ON
                      WireType.WireTypeID = Combinations.WireTypeID WHERE           (Combinations.Visible = {0})";

        /// <summary>
        /// The Int32 visibility value takes bytes 4 through 7 of MessageBytes.
        /// </summary>
        private const int VISIBLE_OFFSET = 4;

        public GetAllValidWireTypes(Message msg)
            : base(msg.MessageBytes)
        { 
        }

        public override int GetViewNameOffset()
        {
            // Byte 8 is the first byte after the four-byte value that starts at offset 4.
            return 8;
        }

        #region properties

 
        private Int32 Visible
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET);
            }
        }
        #endregion
        #region Overrides

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

			string sql = String.Format(SQL, this.Visible);

			using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Sensitive))
			{
				// get the view
				OpenNETCF.IO.MemoryMappedFile view;
				// The view is fetched once, so all rows are appended in sequence to it.
				result.viewNumber = ViewManager.GetView(ViewName, out view);
				while (rs.Read())
				{
					//create a pq entity
					AllValidWireTypes entity = new AllValidWireTypes();

					//populate the entity
					object objValue = rs["WireTypeID"];
					// A NULL id becomes 0, and Convert.ToInt16 throws OverflowException outside
					// -32768..32767.
					entity.WireTypeID = (objValue is DBNull) ? Convert.ToInt16(0) : Convert.ToInt16(objValue);
					objValue = rs["Metal Name"];
					// The SQL needs brackets around this name because it contains a space, but the
					// result-set indexer takes the plain column name.
					entity.MetalName = (objValue is DBNull) ? string.Empty : objValue.ToString();

					// serialize it
					byte[] data = entity.Serialize();

					// append it to the view
					view.Write(data, 0, data.Length);
					view.Flush();

					// increment the count
					result.recordsAffected++;
				}
				rs.Close();
				// When no rows match, the result still carries the view number, and the count is
				// 0.
				return result;
			}
        }
        #endregion
    }
}
