/*
 * Reads every WireAlloy row, ordered by wire type and then alloy index, and writes each one as a
 * serialized WireAlloy record into the memory-mapped view named by the incoming message. The
 * result carries the view number and the count of records written, so whoever reads the view knows
 * how many records follow.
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
    /// Gets the WireAlloy records from the connected DB
    /// </summary>
    public class GetWireAlloy : Command
    {
        /// <summary>
        /// Ordering by WireTypeID and then WireAlloyIndex groups alloys under their wire type, and
        /// the view receives them in that same order.
        /// </summary>
        const string SQL = "SELECT   WireAlloyTAG, WireTypeID, WireAlloyIndex " +
                                            "FROM     WireAlloy " +
                                            "ORDER BY WireTypeID, WireAlloyIndex";

        public GetWireAlloy(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Returns 4, while the set commands, which keep a 16-bit value at message offset 4, return
        /// 6; this command reads nothing else from the message.
        /// </summary>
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
                    result.viewNumber = ViewManager.GetView(this.ViewName, out view);


                    while (CB.Read())
                    {
                        object temp;

                        // A NULL tag becomes an empty string and NULL IDs below become 0;
                        // Convert.ToByte throws if a stored ID lies outside 0 to 255.
                        temp = CB["WireAlloyTAG"];
                        string tag = (temp is DBNull) ? string.Empty : temp.ToString();
                        temp = CB["WireTypeID"];
                        byte wireTypeId = (temp is DBNull) ? (byte)0 : Convert.ToByte(temp);



                        temp = CB["WireAlloyIndex"];
                        byte index = (temp is DBNull) ? (byte)0 : Convert.ToByte(temp);



                        WireAlloy wireAlloy = new WireAlloy()
                        {
                            Name = tag,
                            WireTypeID = wireTypeId,
                            WireAlloyIndex = index
                        };
                        byte[] data = wireAlloy.Serialize();
                        view.Write(data, 0, data.Length);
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
