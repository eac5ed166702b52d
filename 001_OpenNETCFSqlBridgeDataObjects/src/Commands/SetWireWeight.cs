/*
 * Updates one WireSpoolData row, selected by the spool ID in the message, with a new spool ID and
 * wire weight read as a 4-byte WireWeight record from a shared memory-mapped view. The returned
 * ProcessResult holds the view number and the number of rows updated.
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
  /// Description of SetWireWeight.
  /// </summary>
  public class SetWireWeight : Command
  {
    public SetWireWeight(Message msg) : base(msg.MessageBytes) 
    {
    }

    private const int SPOOL_ID_OFFSET = 4;

    private const string UPDATE_SQL = @"UPDATE    WireSpoolData
SET       SpoolID = {1}, WireWeight = {2}
WHERE     (SpoolID = {0})";

    public override int GetViewNameOffset()
    {
      // The spool ID is an unsigned 16-bit value at offset 4, so the view name starts at 6.
      const int VIEW_NAME_OFFSET = SPOOL_ID_OFFSET + 2;
      return VIEW_NAME_OFFSET;
    }

    #region Properties
    private ushort SpoolId
    {
      get
      {
        unchecked
        {
          return BitConverter.ToUInt16(MessageBytes, SPOOL_ID_OFFSET);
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
      byte[] serializedData = new byte[4];
      f.Read(serializedData, 0, serializedData.Length);

      // deserialize the structure
      Entities.WireWeight row = Entities.WireWeight.Deserialize(serializedData);

      String sql = String.Empty;
      // {0} is the spool ID from the message and chooses the row, and {1} and {2} come from the
      // view, so the row's spool ID can change.
      sql = String.Format(UPDATE_SQL, SpoolId, row.SpoolID, row.Wire_Weight);

      // popoulate the database with the record
      using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
      {
        // This is 0 when no row has the message's spool ID.
        result.recordsAffected = cmd.ExecuteNonQuery();
      }

      return result;
    }
  }
}
