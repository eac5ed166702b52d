/*
 * Updates the profile pulse settings row of one combo. The combo to update is an unsigned 16-bit
 * number at bytes 4-5 of the message. The new settings come from a 22-byte record that is read
 * from the memory-mapped view and deserialized into ProfilePulseAll, and its fields fill the
 * numbered placeholders of the update.
 */
using System;
using System.Data.SqlServerCe;

using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetProfilePulse : Command
    {
        const int COMBO_NUMBER_OFFSET = 4;

        public SetProfilePulse(Message msg) : base(msg.MessageBytes) { }
        public override int GetViewNameOffset()
        {
            return COMBO_NUMBER_OFFSET + sizeof(UInt16); // COMMAND + Combo Number
        }

        private ushort ComboNumber
        {
            get { return BitConverter.ToUInt16(MessageBytes, COMBO_NUMBER_OFFSET); }
        }

        /// <summary>
        /// The WHERE clause uses {0}, the combo from the message, while SET ComboNumber uses {6},
        /// the combo stored in the record. When the two differ, the row is renumbered to the
        /// record's combo.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE       ProfilePulseSettings "+
                                  "SET          ComboNumber = {6}, ProfilePulseEnable = {3}, WFSPercentage = {11}, "+
                                  "ArcLengthPercentage = {1}, Frequency = {2}, WfsMax = {9}, " +
                                  "             ArcLengthMax = {4}, FrequencyMax = {7}, WfsMin = {10}, "+
                                  "ArcLengthMin = {5}, FrequencyMin = {8} "+
                                  "WHERE        (ProfilePulseSettings.ComboNumber = {0})";

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile dataFile;

            // get view number and connect to MMF
            result.viewNumber = ViewManager.GetView(ViewName, out dataFile);

            byte[] buffer = new byte[22];
            dataFile.Read(buffer, 0, buffer.Length); // read the data

            ProfilePulseAll profilePulse = ProfilePulseAll.Deserialize(buffer);
            // save the data here
            string sql = string.Empty; ;

            // The argument order must follow the placeholder numbers: {1} ArcLengthPercentage, {2}
            // Frequency, {3} ProfilePulseEnable and so on up to {11} WFSPercentage. Swapping two
            // arguments silently writes values into the wrong columns.
            sql = string.Format(UPDATE_SQL, 
                ComboNumber, 
                profilePulse.ArcLengthPercentage, 
                profilePulse.Frequency, 
                profilePulse.ProfilePulseEnable, 
                profilePulse.ArcLengthMax, 
                profilePulse.ArcLengthMin, 
                profilePulse.ComboNumber, 
                profilePulse.FrequencyMax, 
                profilePulse.FrequencyMin, 
                profilePulse.WfsMax, 
                profilePulse.WfsMin, 
                profilePulse.WFSPercentage);

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
