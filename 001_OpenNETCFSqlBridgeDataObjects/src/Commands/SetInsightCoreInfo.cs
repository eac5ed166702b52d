/*
 * Stores one InsightCoreSettings value. Process reads a 404-byte InsightCoreInfo record from the
 * shared view and updates the row whose Index matches the record's index. It returns that index as
 * newId along with the updated row count. The values are passed as SQL parameters rather than
 * formatted into the command text.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Diagnostics;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetInsightCoreInfo : Command
    {
        private const string UPDATE_SQL = @"UPDATE       InsightCoreSettings SET          Value = @value WHERE        ([Index] = @index) "; 

        private const int INDEX_ID_OFFSET = 4;

        #region  Constructors

        public SetInsightCoreInfo(Message msg)
            : base(msg.MessageBytes)
        { }

        #endregion

        public override int GetViewNameOffset()
        {
            // The view name follows the two-byte index at offset 4.
            return 6;
        }

        private short Index
        {
            get { return BitConverter.ToInt16(MessageBytes, INDEX_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile GBLview;
            result.viewNumber = ViewManager.GetView(ViewName, out GBLview);

            byte[] data = new byte[404];
            GBLview.Read(data, 0, data.Length);
            InsightCoreInfo ent = InsightCoreInfo.Deserialize(data);

            string sqlCmd = string.Empty;
            sqlCmd = UPDATE_SQL;
            result.newId = ent.indexID;

            using (SqlCeCommand cmd = new SqlCeCommand(sqlCmd, DataStore.Connection))
            {
                // The blob is a fixed-width field, so its trailing NUL padding is trimmed before
                // storing. A blob made only of padding stores an empty string.
                cmd.Parameters.AddWithValue("@value", ent.valueBlob.Trim(new char[] { '\0' }));
                cmd.Parameters.AddWithValue("@index", ent.indexID.ToString());
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
