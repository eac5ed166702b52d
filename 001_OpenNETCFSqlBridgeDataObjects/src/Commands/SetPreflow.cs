using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Applies preflow settings read out of the shared view to one SequenceStateList row. Only
    /// Timeout and the four enable flags change.
    /// </summary>
    internal class SetPreflow : Command
    {
        private const int c_seqStateIdOffset = 4;

        private const string UPDATE_SQL = "UPDATE SequenceStateList SET " +
                "Timeout = @timeout, SmartEnable = @smart, TBDEnable = @tbd, SimpleEnable = @simple, ManualEnable = @manual " +
                "WHERE SequenceStateID = @seqStateId";

        public SetPreflow(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The view name follows the 2-byte sequence state id at byte 4.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// Read from message bytes 4 and 5; Process keys the update on the id inside the record.
        /// </summary>
        public short SequenceStateID
        {
            get { return BitConverter.ToInt16(MessageBytes, c_seqStateIdOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            byte[] data = new byte[StartRamp.Length];
            file.Read(data, 0, data.Length);
            StartRamp entity = StartRamp.Deserialize(data);

            result.newId = entity.SeqStateID;

            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@timeout", entity.Timeout);
                cmd.Parameters.AddWithValue("@smart", entity.Enables[0]);
                cmd.Parameters.AddWithValue("@tbd", entity.Enables[1]);
                cmd.Parameters.AddWithValue("@simple", entity.Enables[2]);
                cmd.Parameters.AddWithValue("@manual", entity.Enables[3]);
                cmd.Parameters.AddWithValue("@seqStateId", entity.SeqStateID);
                // 0 when no row has the id; nothing is inserted.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
