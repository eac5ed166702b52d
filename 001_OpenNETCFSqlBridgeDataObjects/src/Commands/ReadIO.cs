/*
 * Holds two read commands that copy database rows into a memory-mapped view named in the incoming
 * message. GetWeldCombinationNumber takes a weld number from the message, looks up that weld's
 * combination number in WeldList, and writes one serialized short per matching row.
 * GetAxcessEOptions reads every row of SoftwareOptions and writes four option values per row as
 * unsigned shorts. Both commands run the query, obtain the view from ViewManager, then serialize,
 * write and flush each row. Each returns the view number and the count of rows written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using WinMsg = OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetWeldCombinationNumber : Command
    {
        private const int WELD_NUMBER_ID_OFFSET = 4;

        private const string SQL =
            "SELECT     WeldComboNum " +
            "FROM       WeldList " +
            "WHERE      Weld_Number = @weldNumber";

        public GetWeldCombinationNumber(WinMsg.Message msg) : base(msg.MessageBytes) { }
        /// <summary>
        /// The view name starts at byte 8, after the four-byte weld number at offset 4.
        /// </summary>
        public override int GetViewNameOffset() 
        { 
            return 8; 
        }
        private int weldNumber
        {
            // Reads bytes 4 to 7 of the message in the platform's byte order; a shorter message
            // makes BitConverter throw.
            get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_ID_OFFSET); }
        }

  
        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection ))
            {
                cmd.Parameters.AddWithValue("@weldNumber", weldNumber);

                using (SqlCeResultSet rdr = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile mem;
                    // The view is taken before any row is read, so a weld number with no match
                    // still returns a view number with zero records.
                    result.viewNumber = ViewManager.GetView(ViewName, out mem);

                    while (rdr.Read())
                    {
                        OpenNETCF.SqlBridge.DataObjects.Entities.WeldCombinationNumber wi = new OpenNETCF.SqlBridge.DataObjects.Entities.WeldCombinationNumber();

                        object val;

                        val = rdr["WeldComboNum"];
                        // A NULL value becomes 0; a value outside the Int16 range makes
                        // Convert.ToInt16 throw.
                        wi.WeldComboNumber = (val is DBNull) ? (short)0 : Convert.ToInt16(val);

                        byte[] data = wi.Serialize();
                        mem.Write(data, 0, data.Length);
                
                        //Flush
                        mem.Flush();
                        result.recordsAffected++;
                    }
                    rdr.Close();
                    return result;
                }
            }
        }
    }

    public class GetAxcessEOptions : Command
    {
        private const string SQL =
            "SELECT     SoftwareOptions.* " +
            "FROM       SoftwareOptions";

        public GetAxcessEOptions(WinMsg.Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            // No parameter precedes the view name, so it starts at byte 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rdr = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile mem;
                result.viewNumber = ViewManager.GetView(ViewName, out mem);

                while (rdr.Read())
                {
                    OpenNETCF.SqlBridge.DataObjects.Entities.AxcessEOptions ao = new OpenNETCF.SqlBridge.DataObjects.Entities.AxcessEOptions();

                    object val;

                    val = rdr["RMDOption"];
                    // Each option column maps to an unsigned short. NULL gives 0, and a negative
                    // value or one above 65535 makes Convert.ToUInt16 throw OverflowException.
                    ao.RMD = (val is DBNull) ? (ushort)0 : Convert.ToUInt16(val);

                    val = rdr["AccuSpeedOption"];
                    ao.AccuSpeed = (val is DBNull) ? (ushort)0 : Convert.ToUInt16(val);

                    val = rdr["I1000Option"];
                    ao.I1000 = (val is DBNull) ? (ushort)0 : Convert.ToUInt16(val);

                    val = rdr["I2000Option"];
                    ao.I2000 = (val is DBNull) ? (ushort)0 : Convert.ToUInt16(val);

                    byte[] data = ao.Serialize();
                    mem.Write(data, 0, data.Length);

                    //Flush
                    mem.Flush();
                    result.recordsAffected++;
                }
                rdr.Close();
                return result;
            }
        }
    }
}
