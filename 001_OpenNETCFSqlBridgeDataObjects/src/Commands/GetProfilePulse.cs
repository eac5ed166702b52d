/*
 * Looks up the profile pulse settings for the combo number carried in the incoming message. Every
 * matching row is written, as a serialized ProfilePulseAll record, into the memory-mapped view
 * named by the message. The combo number is read from the message bytes and formatted into the
 * WHERE clause. Each of the eleven columns is converted to Int16, with NULL mapped to 0. When no
 * row matches, nothing is written, but the view number is still returned and recordsAffected stays
 * 0.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Used to return the profile pulse settings of a specific combo.
    /// </summary>
    public class GetProfilePulse : Command
    {
        /// <summary>
        /// The combo number occupies message bytes 4 and 5, and GetViewNameOffset returns 6, the
        /// first byte after it.
        /// </summary>
        const int COMBO_NUMBER_OFFSET = 4;

        const string SQL = @"SELECT        ComboNumber, ProfilePulseEnable, WFSPercentage, ArcLengthPercentage, Frequency, WfsMax, ArcLengthMax, FrequencyMax, WfsMin, ArcLengthMin, FrequencyMin FROM   ProfilePulseSettings WHERE  ComboNumber = {0}";

        #region constructors
        /// <summary>
        /// Constructs a new GetProfilePulse object.
        /// </summary>
        /// <param name="msg">The message object.</param>
        public GetProfilePulse(Message msg) : base(msg.MessageBytes) { }
        #endregion

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private ushort ComboNumber   
        {
            // BitConverter reads in the device's byte order. On a little-endian device, bytes
            // 0x03, 0x00 at offset 4 give 3, and the query ends in WHERE ComboNumber = 3. Being
            // unsigned, the value ranges from 0 to 65535 and never formats with a minus sign.
            get { return BitConverter.ToUInt16(MessageBytes, COMBO_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            ProfilePulseAll profilePulse;
            // {0} receives the plain decimal text of ComboNumber; it is the only placeholder in
            // the template.
            String sql = String.Format(SQL, this.ComboNumber);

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
                    // Every column here follows the same rule: NULL becomes 0, and any other value
                    // must fit Int16. Otherwise Convert.ToInt16 throws OverflowException, and
                    // Process ends with the earlier rows already in the view.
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
                    file.Write(buffer, 0, buffer.Length);
                    // Each record is flushed as soon as it is written, not once after the loop.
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
