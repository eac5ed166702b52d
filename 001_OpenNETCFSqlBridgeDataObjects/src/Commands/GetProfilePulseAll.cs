/*
 * Returns every ProfilePulseSettings row, with no filter, by serializing each into a
 * ProfilePulseAll record written into the memory-mapped view named by the incoming message. It
 * uses the same column mapping and record type as GetProfilePulse. The difference is that there is
 * no WHERE clause, so the message carries no combo number. The view number is returned even when
 * the table has no rows.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to return all profile pulse settings records.
    /// </summary>
    public class GetProfilePulseAll : Command
    {
        /// <summary>
        /// No ORDER BY is given, so the order of records in the view is whatever order the query
        /// returns the rows in.
        /// </summary>
        const string SQL = @"SELECT        ComboNumber, ProfilePulseEnable, WFSPercentage, ArcLengthPercentage, Frequency, WfsMax, ArcLengthMax, FrequencyMax, WfsMin, ArcLengthMin, FrequencyMin FROM          ProfilePulseSettings";

        #region constructors
        /// <summary>
        /// Constructs a new GetProfilePulseAll object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public GetProfilePulseAll(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset()
        {
            // With no parameter in the message bytes, the offset is 4. GetProfilePulse, by
            // contrast, keeps a combo number at offsets 4 and 5 and returns 6.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            ProfilePulseAll profilePulse;
            // String.Format with no arguments returns the text unchanged, as the query contains no
            // placeholders.
            String sql = String.Format(SQL);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile file;
                result.viewNumber = ViewManager.GetView(ViewName, out file);

                while(rs.Read())
                {
                    profilePulse = new ProfilePulseAll();
                    object data;
                    // comboNumber
                    data = rs["ComboNumber"];
                    // NULL maps to 0 for every column. A value outside -32768 to 32767 makes
                    // Convert.ToInt16 throw OverflowException, and Process ends with the earlier
                    // records already written.
                    profilePulse.ComboNumber = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // profilePulseEnable
                    data = rs["ProfilePulseEnable"];
                    profilePulse.ProfilePulseEnable = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // WFSPercentage
                    data = rs["WFSPercentage"];
                    profilePulse.WFSPercentage = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // ArcLengthPercentage
                    data = rs["ArcLengthPercentage"];
                    profilePulse.ArcLengthPercentage = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // Frequency
                    data = rs["Frequency"];
                    profilePulse.Frequency = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["WfsMax"];
                    profilePulse.WfsMax = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["ArcLengthMax"];
                    profilePulse.ArcLengthMax = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["FrequencyMax"];
                    profilePulse.FrequencyMax = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["WfsMin"];
                    profilePulse.WfsMin = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["ArcLengthMin"];
                    profilePulse.ArcLengthMin = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    data = rs["FrequencyMin"];
                    profilePulse.FrequencyMin = ((data is DBNull) ? (short)0 : Convert.ToInt16(data));

                    // Serialize data object to the view
                    byte[] buffer;
                    buffer = profilePulse.Serialize();
                    // Each Write follows the previous one, so a table of N rows puts N records
                    // into the view in result-set order.
                    file.Write(buffer, 0, buffer.Length);
                    file.Flush();

                    // NOTE: This needs to reflect only one command since the caller will increment
                    result.recordsAffected++;
                }

                rs.Close();
            }

            return result;
        }
    }
}
