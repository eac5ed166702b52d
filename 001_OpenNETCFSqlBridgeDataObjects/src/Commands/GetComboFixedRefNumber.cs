/*
 * Looks up the fixed reference numbers of the process programs tied to one welding combination.
 * Five Int32 identifiers (wire type, alloy, size, gas and process) are read from the request bytes
 * and bound as query parameters. They are matched against Combinations joined to ProcessProgram.
 * Each distinct fixed ref number found is serialized as a ComboFixedRefNumber record into the view
 * that ViewManager returns for the request's view name, and the count and view number go back in
 * the ProcessResult.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetComboFixedRefNumber : Command
    {
        public GetComboFixedRefNumber(Message msg)
            : base(msg.MessageBytes)
        {

        }

        /// <summary>
        /// After the first four bytes, the request holds five consecutive Int32 values at 4, 8, 12,
        /// 16 and 20, in the order wire type, alloy, size, gas, process.
        /// </summary>
        private const Int32 WIRE_TYPE_ID_OFFSET = 4;
        private const Int32 WIRE_ALLOY_ID_OFFSET = 8;
        private const Int32 WIRE_SIZE_ID_OFFSET = 12;
        private const Int32 GAS_ID_OFFSET = 16;
        private const Int32 PROCESS_ID_OFFSET = 20;

        /// <summary>
        /// DISTINCT collapses duplicates, so several combinations sharing one program's ref number
        /// produce a single record.
        /// </summary>
        private const String SQL =
            @"SELECT DISTINCT ProcessProgram.[Fixed Ref Number] FROM            ProcessProgram INNER JOIN      Combinations ON              ProcessProgram.[Process Program ID] = Combinations.ProcessProgramID WHERE           (Combinations.ProcessNameID = @processId) AND             (Combinations.WireTypeID = @wireTypeId) AND             (Combinations.WireSizeID = @wireSizeId) AND             (Combinations.GasID = @gasId) AND             (Combinations.WireAlloyID = @wireAlloyId) ";

        public override Int32 GetViewNameOffset()
        {
            // The last Int32 starts at 20 and ends at 23, so 8 + 16 = 24 is the first byte after
            // the parameters.
            return 8 + 16;
        }

        private Int32 WireTypeID
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetComboFixedRefNumber.WIRE_TYPE_ID_OFFSET); }
        }

        private Int32 WireAlloyId
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetComboFixedRefNumber.WIRE_ALLOY_ID_OFFSET); }
        }

        private Int32 WireSizeId
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetComboFixedRefNumber.WIRE_SIZE_ID_OFFSET); }
        }

        private Int32 GasId
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetComboFixedRefNumber.GAS_ID_OFFSET); }
        }
        private Int32 ProcessId
        {
            get { return BitConverter.ToInt32(this.MessageBytes, GetComboFixedRefNumber.PROCESS_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@wireTypeId", this.WireTypeID);
                cmd.Parameters.AddWithValue("@wireAlloyId", this.WireAlloyId);
                cmd.Parameters.AddWithValue("@wireSizeId", this.WireSizeId);
                cmd.Parameters.AddWithValue("@gasId", this.GasId);
                cmd.Parameters.AddWithValue("@processId", this.ProcessId);

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before reading, so a combination with no match still
                    // returns a view number and a count of 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {

                        Entities.ComboFixedRefNumber comboFixedRefNumber;
                        Object oVal;
                        byte[] buffer;

                        comboFixedRefNumber = new Entities.ComboFixedRefNumber();

                        oVal = rs["Fixed Ref Number"];
                        // NULL becomes 0, and values outside the Int16 range throw
                        // OverflowException.
                        comboFixedRefNumber.RefNumber = oVal is DBNull ? (Int16)0 : Convert.ToInt16(oVal);

                        buffer = comboFixedRefNumber.Serialize();

                        this.view.Write(buffer, 0, buffer.Length);
                        this.view.Flush();

                        results.recordsAffected++;
                    }

                    rs.Close();

                    return results;
                }
            }
        }       
    }

}
