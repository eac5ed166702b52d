using System;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>Requests the combination ID of a fixed reference number</summary>
    public class GetCombinatinID : Command
    {
        /// <summary>
        /// The reference number is 16-bit at bytes 4 and 5, and the view name starts at byte 6.
        /// </summary>
        private const int fixedRefNumOffset = 4;
        private const string SQL =
            @"SELECT [ComboID] FROM   Combinations WHERE  [ProcessProgramID] = {0}";

        /// <summary>Constructs the GetCombinatinID command</summary>
        /// <param name="msg">The message on which to construct the command</param>
        public GetCombinatinID(Message msg)
            : base(msg.MessageBytes)
        { }

        /// <summary>Gets the offset within the message buffer of the start of the view name</summary>
        public override int GetViewNameOffset()
        {
            return 6;
        }

        public Int16 FixedRefNum
        {
            get
            { return BitConverter.ToInt16(this.MessageBytes, fixedRefNumOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand qryCmd =
                    new SqlCeCommand(
                    String.Format(SQL, this.FixedRefNum),
                    DataStore.Connection))
            {
                // When no row matches, ExecuteScalar returns null, which Convert.ToInt16 turns
                // into 0. So the view then holds 0, and one record is still reported.
                object value = qryCmd.ExecuteScalar();
                Int16 comboID = Convert.ToInt16(value);

                // Get view
                MemoryMappedFile mappedFile;
                result.viewNumber = ViewManager.GetView(this.ViewName, out mappedFile);

                // Two bytes are written in the byte order of the platform, with no length prefix.
                byte[] buffer = BitConverter.GetBytes(comboID);
                mappedFile.Write(buffer, 0, buffer.Length);

                result.recordsAffected++;
            }

            return result;
        }
    }
}
