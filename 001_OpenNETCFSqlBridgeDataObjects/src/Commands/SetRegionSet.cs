/*
 * Marks one region as selected by setting Selected = 1 on its RegionConfig row. The region id
 * comes from the message bytes. The view named in the message is also opened and its first two
 * bytes are deserialized into a Region, but the UPDATE parameter is taken from the message.
 * Process returns the view number and the count of rows updated.
 */
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetRegionSet : Command
    {
        private const string UPDATE_SQL =
@"UPDATE    RegionConfig
SET       Selected = 1 
WHERE     (RegionID = @regionId) ";

        /// <summary>
        /// The region id is an unsigned 16-bit value at bytes 4–5. The view-name offset 6 starts
        /// right after it.
        /// </summary>
        private const int REGION_NUMBER_OFFSET = 4;

        public SetRegionSet(Message msg)
            : base(msg.MessageBytes)
        { }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private ushort RegionNumber
        {
            get { return System.BitConverter.ToUInt16(this.MessageBytes, REGION_NUMBER_OFFSET); }
        }


        public override ProcessResult Process()
        {
            var returnValue = new ProcessResult();
            MemoryMappedFile viewObject;
            returnValue.viewNumber = ViewManager.GetView(this.ViewName, out viewObject);

            var data = new byte[2];
            viewObject.Read(data, 0, data.Length);
            var entity = OpenNETCF.SqlBridge.DataObjects.Entities.Region.Deserialize(data);

            string sql = string.Empty;

            sql = UPDATE_SQL;

            #region update the SQL database - will broadcast the change
            using (var cmd = new SqlCeCommand(sql, OpenNETCF.SqlBridge.DataObjects.DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@regionId", (int)RegionNumber);
                // Only this region's row is changed; the Selected values of other rows are left as
                // they are by this statement.
                returnValue.recordsAffected = cmd.ExecuteNonQuery();
            }
            #endregion

            return returnValue;
        }
    }
}
