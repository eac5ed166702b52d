/*
 * Updates one SequenceStateList row from a CraterRamp record placed in a shared-memory view.
 * Unlike the read commands, Process first obtains the view and reads CraterRamp.Length bytes from
 * it, then deserializes them. Only after that does it build and run the UPDATE. It returns the
 * view number, the row's ID and the number of rows changed.
 */
using System;

using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class SetCraterRamp : Command
    {
        const int c_seqStateIdOffset = 4;
        /// <summary>
        /// Slot {0} is the key. Slot {1} gets Timeout, and slots {2} to {5} get the first four
        /// entries of Enables, in order.
        /// </summary>
        const string UPDATE_SQL =
            "UPDATE SequenceStateList SET " +
                "Timeout = {1}, " +
                "SmartEnable = {2}, " +
                "TBDEnable = {3}, " +
                "SimpleEnable = {4}, " +
                "ManualEnable = {5} " +
            "WHERE SequenceStateID = {0}";

        public SetCraterRamp(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset() { return 6; }

        public Int16 SequenceStateID
        {
            get { return BitConverter.ToInt16(MessageBytes, c_seqStateIdOffset); }
        }

        public override ProcessResult Process()
        {
            int writeSize = CraterRamp.Length;

            ProcessResult results = new ProcessResult();

            OpenNETCF.IO.MemoryMappedFile file;
            results.viewNumber = ViewManager.GetView(ViewName, out file);

            // read the data from the file
            Byte[] serCraterRamp = new Byte[writeSize];
            file.Read(serCraterRamp, 0, serCraterRamp.Length);
            CraterRamp craterRamp = CraterRamp.Deserialize(serCraterRamp);

            string sql = string.Empty;
            // The WHERE key comes from the deserialized record's SeqStateID. Enables needs at
            // least four entries, or the indexing throws.
            sql = string.Format(UPDATE_SQL, craterRamp.SeqStateID,
                                            craterRamp.Timeout,
                                            craterRamp.Enables[0],
                                            craterRamp.Enables[1],
                                            craterRamp.Enables[2],
                                            craterRamp.Enables[3]);
            // return the record
            results.newId = craterRamp.SeqStateID;

            using (var cmd = new System.Data.SqlServerCe.SqlCeCommand(sql, DataStore.Connection))
            {
                // ExecuteNonQuery returns 0 when no row has that SequenceStateID, and the result
                // is still returned normally.
                results.recordsAffected = cmd.ExecuteNonQuery();
            }

            return results;
        }
    }
}
