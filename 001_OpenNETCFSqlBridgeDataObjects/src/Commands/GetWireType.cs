/*
 * Reads every WireType row in WireTypeID order and writes each one as a serialized WireType
 * record, back to back, into the memory-mapped view named by the message. The returned result
 * holds the view number and the number of records written.
 */
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using System;
using System.Diagnostics;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Gets the WireType records from the connected DB
    /// </summary>
    public class GetWireType : Command
    {
        /// <summary>
        /// The column name contains a space, so it is bracketed here and read back below under the
        /// same "Metal TAG" key.
        /// </summary>
        const string SQL = "SELECT   [Metal TAG], WireTypeID " +
                                            "FROM     WireType " +
                                            "ORDER BY WireTypeID";

        public GetWireType(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            var result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                using (SqlCeResultSet CB = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    MemoryMappedFile view;
                    // The view is obtained before the loop, so every row lands in the same view in
                    // query order; an empty table leaves it unwritten and recordsAffected at 0.
                    result.viewNumber = ViewManager.GetView(this.ViewName, out view);


                    while (CB.Read())
                    {
                        object temp;

                        temp = CB["Metal TAG"];
                        string tag = (temp is DBNull) ? string.Empty : temp.ToString();
                        temp = CB["WireTypeID"];
                        byte index = (temp is DBNull) ? (byte)0 : Convert.ToByte(temp);



                        WireType wireType = new WireType()
                        {
                            Name = tag,
                            WireTypeID = index
                        };
                        byte[] data = wireType.Serialize();
                        view.Write(data, 0, data.Length);
                        // Each record is flushed as soon as it is written rather than once at the
                        // end.
                        view.Flush();
                        result.recordsAffected++;

                    }

                    CB.Close();
                }
            }
            return result;
        }
    }
}
