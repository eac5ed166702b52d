using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Inserts the system change record that the caller wrote into the view into SystemChangeLog.
    /// </summary>
    internal class SetSystemLog : Command
    {
        private const string INSERT_SQL =
@"INSERT INTO SystemChangeLog ([TimeStamp], [Bank Number], [Weld File Number], [Sequence State], 
            [System Log Type], [System Data Blob]) 
VALUES      (@timeStamp, @bankNumber, @weldFileNumber, @sequenceState, @systemLogType, @systemDataBlob)";

        public SetSystemLog(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();
            MemoryMappedFile viewObject;
            returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);

            // One SystemLog record takes 284 bytes in the view.
            var data = new byte[SystemLog.Length];
            viewObject.Read(data, 0, data.Length);
            var entity = SystemLog.Deserialize(data);

            using (var cmd = new SqlCeCommand(INSERT_SQL, DataStore.Connection))
            {
                // Timestamp is stored as text in the form yyyy-MM-dd HH:mm:ss, as SetErrorLog does.
                cmd.Parameters.AddWithValue("@timeStamp", entity.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@bankNumber", entity.BankNumber);
                cmd.Parameters.AddWithValue("@weldFileNumber", entity.WeldFileNumber);
                cmd.Parameters.AddWithValue("@sequenceState", entity.SequenceState);
                cmd.Parameters.AddWithValue("@systemLogType", entity.SystemLogType);
                // The blob comes from a fixed-size field, so its NUL padding is stripped.
                cmd.Parameters.AddWithValue("@systemDataBlob", entity.SystemDataBlob.Trim(new char[] { '\0' }));
                returnValue.recordsAffected = cmd.ExecuteNonQuery();
            }

            return returnValue;
        }
    }
}
