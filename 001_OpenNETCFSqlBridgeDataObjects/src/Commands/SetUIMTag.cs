/*
 * Sets the WeldTAG text of one WeldList row from a 12-byte UIMTag record read from a shared
 * memory-mapped view. The weld number used in the WHERE clause and reported back as newId comes
 * from that record. The tag text goes in as a SQL parameter rather than being formatted into the
 * statement.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  /// <summary>
  /// Description of SetUIMTag.
  /// </summary>
  public class SetUIMTag : Command
  {
    public SetUIMTag(Message msg) : base(msg.MessageBytes) 
    {
    }

    private const int WELD_FILE_ID_OFFSET = 4;

    private const string UPDATE_SQL = @"UPDATE   WeldList
SET      WeldTAG = @WeldTag
WHERE    (Weld_Number = {0})";

    public override int GetViewNameOffset()
    {
      // The 2-byte ID at offset 4 puts the view name at 6.
      const int VIEW_NAME_OFFSET = WELD_FILE_ID_OFFSET + 2;
      return VIEW_NAME_OFFSET;
    }

    #region Properties
    private short WeldFileID
    {
      get
      {
        unchecked
        {
          return BitConverter.ToInt16(MessageBytes, WELD_FILE_ID_OFFSET);
        }
      }
    }
    #endregion

    public override ProcessResult Process()
    {
      ProcessResult result = new ProcessResult();
      // create and open the view
      MemoryMappedFile f;
      result.viewNumber = ViewManager.GetView(ViewName, out f);

      // read the serialized file into our structure
      byte[] serializedData = new byte[12];
      f.Read(serializedData, 0, serializedData.Length);

      // deserialize the structure
      Entities.UIMTag row = Entities.UIMTag.Deserialize(serializedData);

      String sql = String.Empty;
      // Only the weld number is formatted into the SQL, and the tag is bound later through
      // @WeldTag.
      sql = String.Format(UPDATE_SQL, row.WeldFileID);
      result.newId = row.WeldFileID;

      // popoulate the database with the record
      using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
      {
        // NUL characters are trimmed from both ends of the tag, so padding from the fixed-size
        // record is not stored.
        cmd.Parameters.AddWithValue("@WeldTag", row.UIMInfoName.Trim('\0'));
        result.recordsAffected = cmd.ExecuteNonQuery();
      }

      return result;
    }
  }
}
