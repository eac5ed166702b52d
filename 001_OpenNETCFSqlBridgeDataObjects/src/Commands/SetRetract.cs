/*
 * Updates the wire feed speed and timeout of one SequenceStateList row, using a Retract record
 * read from the command's memory-mapped view. Process returns the row's id in newId, together with
 * the view number and the number of rows updated.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class SetRetract : Command
    {
        private const string UPDATE_SQL =
@"UPDATE    SequenceStateList
SET       WFS = @wfs, Timeout = @timeout 
WHERE     SequenceStateID = @seqStateId";

        /// <summary>
        /// The id is a 16-bit value at bytes 4–5 of the message. The view-name offset 6 follows it.
        /// </summary>
        private const int c_seqStateIdOffset = 4;

        public SetRetract(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        /// <summary>
        /// This reads the id from the message bytes. Process instead uses the id carried in the
        /// view's Retract record.
        /// </summary>
        public short SequenceStateID
        {
            get { return System.BitConverter.ToInt16(this.MessageBytes, c_seqStateIdOffset); }
        }

        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();
            MemoryMappedFile viewObject;
            returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);

            // The buffer size comes from Retract.Length, so the read tracks any change to that
            // constant.
            var data = new byte[Retract.Length];
            viewObject.Read(data, 0, data.Length);
            var entity = Retract.Deserialize(data);

            string sql = string.Empty;

            sql = UPDATE_SQL;

            // newId is set before the update, so it holds the id even when no row matched and
            // recordsAffected is 0.
            returnValue.newId = entity.SeqStateID;

            #region update the SQL database
            using (var cmd = new SqlCeCommand(sql, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@seqStateId", entity.SeqStateID);
                cmd.Parameters.AddWithValue("@wfs", entity.WFSCommand);
                cmd.Parameters.AddWithValue("@timeout", entity.Timeout);
                returnValue.recordsAffected = cmd.ExecuteNonQuery();
            }
            #endregion

            return returnValue;
        }
    }
}
