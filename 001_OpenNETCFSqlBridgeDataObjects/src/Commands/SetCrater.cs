/*
 * Applies a Crater entity, read from a memory-mapped view, as an UPDATE to one SequenceStateList
 * row. Process gets the view named by the message, reads Crater.Length bytes and deserializes
 * them. It then formats the 25 values plus the row key into UPDATE_SQL, executes it, and returns
 * the rows affected with the key as newId. The key used is the entity's SeqStateID, not the
 * SequenceStateID property read from the message.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class SetCrater : Command
    {
        #region Constants

        #region Offsets
        private const Int32 c_seqStateIdOffset = 4;
        #endregion

        /// <summary>
        /// Placeholder {0} is the WHERE key and {1} to {25} take the arguments of the Format call
        /// in order; values are inlined as text, so reordering the arguments moves values between
        /// columns without any error. Current is bracketed because it is a reserved word.
        /// </summary>
        private const string UPDATE_SQL = "UPDATE " +
                "SequenceStateList " +
                "SET " +
                "   Volts = {1}, " +
                "   VoltsMin = {2}, " +
                "   VoltsMax = {3}, " +
                "   Trim = {4}, " +
                "   TrimMin = {5}, " +
                "   TrimMax = {6}, " +
                "   [Current] = {7}, " +
                "   CurrentMin = {8}, " +
                "   CurrentMax = {9}, " +
                "   WFS = {10}, " +
                "   WFSMin = {11}, " +
                "   WFSMax = {12}, " +
                "   Inductance = {13}, " +
                "   InductanceMin = {14}, " +
                "   InductanceMax = {15}, " +
                "   SharpArc = {16}, " +
                "   SharpArcMin = {17}, " +
                "   SharpArcMax = {18}, " +
                "   Timeout = {19}, " +
                "   TimeoutMin = {20}, " +
                "   TimeoutMax = {21}, " +
                "   SmartEnable = {22}, " +
                "   TBDEnable = {23}, " +
                "   SimpleEnable = {24}, " +
                "   ManualEnable = {25} " +
                "WHERE " +
                "   SequenceStateID = {0}";
        #endregion

        public SetCrater(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }
        
        #region Properties

        public short SequenceStateID
        {
            // Reads the two bytes at offset 4 of the message as a short in the platform's byte
            // order.
            get { return BitConverter.ToInt16(MessageBytes, c_seqStateIdOffset); }
        }

        #endregion

        public override ProcessResult Process()
        {
            ProcessResult output = new ProcessResult();

            // Get the View
            MemoryMappedFile file;
            output.viewNumber = ViewManager.GetView(ViewName, out file);

            // Read the Entity from the View
            byte[] data = new byte[Crater.Length];
            // Exactly Crater.Length bytes are read from the view, which must hold a whole entity
            // for Deserialize to succeed.
            file.Read(data, 0, data.Length);
            
            // Deserialize the SQL Entity
            Crater entity = Crater.Deserialize(data);           

            // Build SQL String            
            string sql = String.Empty;

            // Enables[0] to [3] fill SmartEnable, TBDEnable, SimpleEnable and ManualEnable in that
            // order. Example: SeqStateID 5 and VoltsCommand 120 give "... Volts = 120, ... WHERE
            // SequenceStateID = 5".
            sql = String.Format(UPDATE_SQL,
            entity.SeqStateID,
            entity.VoltsCommand,
            entity.MinVoltsCommand,
            entity.MaxVoltsCommand,
            entity.TrimCommand,
            entity.MinTrimCommand,
            entity.MaxTrimCommand,
            entity.CurrentCommand,
            entity.MinCurrentCommand,
            entity.MaxCurrentCommand,
            entity.WFSCommand,
            entity.MinWFSCommand,
            entity.MaxWFSCommand,
            entity.InductanceCommand,
            entity.MinInductanceCommand,
            entity.MaxInductanceCommand,
            entity.SharpArcCommand,
            entity.MinSharpArcCommand,
            entity.MaxSharpArcCommand,            
            entity.Timeout,
            entity.MinTimeout,
            entity.MaxTimeout,
            entity.Enables[0],
            entity.Enables[1],
            entity.Enables[2],
            entity.Enables[3]);

            // newId is set to the key before the update runs, whether or not any row matches; a
            // recordsAffected of 0 means no row had that ID.
            output.newId = entity.SeqStateID;

            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                // Execute the command
                output.recordsAffected = cmd.ExecuteNonQuery();
            }

            return output;
        }
    }
}
