/*
 * Appends one secondary-cable measurement record, read from a shared memory-mapped view, to
 * SecondaryHistoricalLog, then trims old rows. The 40-byte view record is deserialized into a
 * SecondaryLogConfigOnly entity. Its fields are formatted into an INSERT, with the timestamp
 * converted to a quoted date string. After the insert, every row whose LogIndex is at least 100
 * below the highest LogIndex is deleted.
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
  /// Description of SetSecondaryLogConfigOnly.
  /// </summary>
  public class SetSecondaryLogConfigOnly : Command
  {
    public SetSecondaryLogConfigOnly(Message msg) : base(msg.MessageBytes) 
    {
    }

    #region DefaultSql
    private const string INSERT_SQL = @"INSERT INTO    SecondaryHistoricalLog
                           ([Time Stamp], [Selected Torch],
                           [Calculated Torch Resistance], 
                           [Total Secondary Cable Length], 
                           [Measured Torch Voltage], [Measured Torch Resistance], 
                           [Measured Secondary Voltage], [Measured Secondary Current], 
                           [Measured Secondary Inductance], [Calculated Secondary Inductance], 
                           [Measured Secondary Resistance], [Calculated Secondary Resistance], [Pass_Fail])
VALUES         ('{0}', {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12})";
    #endregion

    public override int GetViewNameOffset()
    {
      // The message carries no parameters here, so the view name sits directly at byte 4.
      const int VIEW_NAME_OFFSET = 4;
      return VIEW_NAME_OFFSET;
    }


    public override ProcessResult Process()
    {
      ProcessResult result = new ProcessResult();
      // create and open the view
      MemoryMappedFile f;
      result.viewNumber = ViewManager.GetView(ViewName, out f);

      // read the serialized file into our structure
      byte[] serializedData = new byte[40];
      f.Read(serializedData, 0, serializedData.Length);

      // deserialize the structure
      Entities.SecondaryLogConfigOnly row = Entities.SecondaryLogConfigOnly.Deserialize(serializedData);

      String sql = String.Empty;
      // The timestamp is rendered as yyyy-MM-dd HH:mm:ss inside quotes, and the twelve numeric
      // fields fill {1} through {12} in column order.
      sql = String.Format(INSERT_SQL, row.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"), row.TorchID, row.TorchResistance, row.SecondaryLength,
        row.MeasuredTorchVolts, row.MeasuredTorchResistance, row.MeasuredSecondaryVolts, row.MeasuredSecondaryAmps,
        row.MeasuredSecondaryInductance, row.SecondaryInductance, row.MeasuredSecondaryResistance, row.SecondaryResistance, row.PassFail);

      // popoulate the database with the record
      using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
      {
        // The result reports the rows inserted by this call, not the rows deleted by the trimming
        // below.
        result.recordsAffected = cmd.ExecuteNonQuery();
      }


      int maxId;
      using (SqlCeCommand cmd = new SqlCeCommand("SELECT MAX(LogIndex) FROM SecondaryHistoricalLog", DataStore.Connection))
      {
        maxId = Convert.ToInt32(cmd.ExecuteScalar());
      }

      // Trimming keeps the newest 100 LogIndex values. For example, a maximum of 250 deletes every
      // row with LogIndex up to 150 and leaves 151 to 250. A maximum of 100 or less deletes
      // nothing.
      if( maxId > 100 )
      {
        maxId -= 100;
        using (SqlCeCommand cmd = new SqlCeCommand(string.Format("DELETE FROM SecondaryHistoricalLog WHERE LogIndex <= {0}", maxId), DataStore.Connection))
        {
          cmd.ExecuteNonQuery();
        }

      }

      return result;
    }
  }
}
