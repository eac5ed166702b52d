/*
 * Builds one SmallFile record per combination in a bank and writes the records into a memory view.
 * The bank number comes from bytes 4 to 7 of the request. The query joins BankCombos to
 * Combinations and left-joins WireWeight on wire type, size and alloy. It is ordered by
 * ComboNumber, so records land in the view in combination order. Each row is mapped to unsigned
 * 16-bit fields, two of them masked and three given fixed values, then serialized and appended,
 * with recordsAffected counting the rows.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class GetSmallFile : Command
    {
        public GetSmallFile(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Returns 8, the first byte after the four-byte bank number read at offset 4.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 8;
        }

        const int c_bankNumberIdOffset = 4;
        /// <summary>
        /// Read in the machine's byte order. On a little-endian device, bytes 02 00 00 00 give 2
        /// and select rows with BankCombos.BankNumber = 2.
        /// </summary>
        public int BankNumberID
        {
            get { return BitConverter.ToInt32(MessageBytes, c_bankNumberIdOffset); }
        }

        /// <summary>
        /// The LEFT JOIN keeps a combination even when WireWeight has no row for its type, size and
        /// alloy. Weight is then NULL and becomes 0 below.
        /// </summary>
        const string SQL = @"SELECT     Combinations.ProcessNameID, Combinations.WireTypeID,             Combinations.WireSizeID, Combinations.GasID,             BankCombos.AlloySelect, BankCombos.WeldTAG,             Combinations.ProcessProgramID,             BankCombos.BurnbackTime,             BankCombos.VoltageOrTrim, BankCombos.InductOrSharparc,             BankCombos.WfsOrCurrent, WireWeight.Weight,             BankCombos.RunInWFS, BankCombos.AdaptiveOnOff  FROM       BankCombos INNER JOIN Combinations ON         Combinations.ComboID = BankCombos.CombinationID LEFT JOIN  WireWeight ON         Combinations.WireTypeID = WireWeight.TypeID AND        Combinations.WireSizeID = WireWeight.SizeID AND        Combinations.WireAlloyID = WireWeight.AlloyID WHERE      BankCombos.BankNumber = {0} ORDER BY   BankCombos.ComboNumber";

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL, BankNumberID), DataStore.Connection))
            {
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // get the view and initialize it
                    MemoryMappedFile mf;
                    results.viewNumber = ViewManager.GetView(ViewName, out mf);

                    while (rs.Read())
                    {
                        // hydrate the object
                        SmallFile sml = new SmallFile();

                        object proccess_name_id = rs["ProcessNameID"];
                        // Each NULL column becomes 0. Convert.ToUInt16 throws on a negative value
                        // or one over 65535, ending Process after earlier rows have already been
                        // written to the view.
                        sml.ProcessNameID = proccess_name_id is DBNull ? (ushort)0 : Convert.ToUInt16(proccess_name_id);

                        object wire_type_id = rs["WireTypeID"];
                        sml.WireTypeID = wire_type_id is DBNull ? (ushort)0 : Convert.ToUInt16(wire_type_id);

                        object wire_size_id = rs["WireSizeID"];
                        sml.WireSizeID = wire_size_id is DBNull ? (ushort)0 : Convert.ToUInt16(wire_size_id);

                        object gas_id = rs["GasID"];
                        sml.GasID = gas_id is DBNull ? (ushort)0 : Convert.ToUInt16(gas_id);

                        object alloy_select = rs["AlloySelect"];
                        sml.AlloySelect = alloy_select is DBNull ? (ushort)0 : Convert.ToUInt16(alloy_select);

                        object weld_tag = rs["WeldTAG"];
                        // WeldTAG is taken as text into Name, and a NULL gives an empty string.
                        sml.Name = weld_tag is DBNull ? string.Empty : weld_tag.ToString();

                        object fixed_ref_program_number = rs["ProcessProgramID"];
                        sml.FixedRefProgNum = fixed_ref_program_number is DBNull ? (ushort)0 : Convert.ToUInt16(fixed_ref_program_number);

                        object burnback_time = rs["BurnbackTime"];
                        sml.BurnbackTime = burnback_time is DBNull ? (ushort)0 : Convert.ToUInt16(burnback_time);

                        object voltage_trim = rs["VoltageOrTrim"];
                        sml.VoltageOrTrim = voltage_trim is DBNull ? (ushort)0 : Convert.ToUInt16(voltage_trim);

                        object induct_sharp_arc = rs["InductOrSharparc"];
                        sml.InductOrSharparc = induct_sharp_arc is DBNull ? (ushort)0 : Convert.ToUInt16(induct_sharp_arc);

                        object wfs_or_current = rs["WfsOrCurrent"];
                        sml.WfsOrCurrent = wfs_or_current is DBNull ? (ushort)0 : Convert.ToUInt16(wfs_or_current);

                        object wire_weight = rs["Weight"];
                        sml.WireWeight = wire_weight is DBNull ? (ushort)0 : Convert.ToUInt16(wire_weight);

                        object misc_info = rs["AdaptiveOnOff"];
                        sml.AdaptiveOnOff = misc_info is DBNull ? (ushort)0 : Convert.ToUInt16(misc_info);
                        // Only bit 0 is kept, so a stored 3 becomes 1 and a stored 2 becomes 0.
                        sml.AdaptiveOnOff &= 0x01;

                        object process_start_info = rs["RunInWFS"];
                        sml.ProcessStartInfo = process_start_info is DBNull ? (ushort)0 : Convert.ToUInt16(process_start_info);
                        // Only the low byte is kept: 0x0123 becomes 0x23, and 300 becomes 44.
                        sml.ProcessStartInfo &= 0xFF;

                        // These three limits are not read from the database. Every record gets 41,
                        // 101 and 101, whatever the row holds.
                        sml.ProcessMinWFS = 41;
                        sml.ProcessMaxWFS = 101;
                        sml.ProcessMaxWFSFor350 = 101;

                        // serialize it into the view
                        byte[] buffer = sml.Serialize();
                        mf.Write(buffer, 0, buffer.Length);
                        mf.Flush();

                        // The count rises only after the record has been written, so it equals the
                        // number of records in the view.
                        results.recordsAffected++;
                    }

                    rs.Close();
                }
            }

            return results;
        }
    }
}
