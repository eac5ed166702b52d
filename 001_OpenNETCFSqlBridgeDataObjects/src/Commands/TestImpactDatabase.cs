/*
 * Opens a database file at a fixed path, repairs it, and trims tblWeldReport when it holds too
 * many rows. The file is opened through the static DataStore, and ShutDown is called on it once
 * the checks finish. Every failure is caught and logged, so Process returns a result rather than
 * throwing.
 */
using System;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  public class TestImpactDatabase : Command
  {
    public TestImpactDatabase(Message msg)
      : base(msg.MessageBytes)
    {
    }

    /// <summary>
    /// This command never opens a view, so it supplies no view name offset.
    /// </summary>
    public override int GetViewNameOffset() { throw new NotSupportedException(); }

    /// <summary>
    /// recordsAffected ends as 1 when the table has 2001 rows or fewer, as the delete count when a
    /// delete runs, and as 0 in every other path, including failures.
    /// </summary>
    public override ProcessResult Process()
    {
      ProcessResult result = new ProcessResult();
      result.recordsAffected = 0;

      try
      {
        if (DataStore.OpenConnection(@"\MMCMemory\startup\adscopy\IMPACTDatabase.sdf"))
        {
          DataStore.RepairDatabase();

          SqlCeCommand totalRecords = new SqlCeCommand("SELECT COUNT(*) FROM tblWeldReport", DataStore.Connection);
          try
          {
            // Trimming starts only above 2001 rows, and nothing is removed while the count is 2001
            // or less.
            if (Convert.ToInt32(totalRecords.ExecuteScalar()) > 2001)
            {
              Helper.DebugMsg("Impact Database table tblWeldReport contains more than 2001 records.\r\n");
              int maxID = 0;

              SqlCeCommand maxIDCommand = new SqlCeCommand("SELECT MAX(AutoID) FROM tblWeldReport", DataStore.Connection);
              try
              {
                Object temp = maxIDCommand.ExecuteScalar();

                // MAX over an empty table yields DBNull, and this check skips the conversion in
                // that case.
                if (!temp.Equals(System.DBNull.Value))
                {
                  maxID = Convert.ToInt32(temp);

                  // Rows with AutoID below the maximum minus 500 are deleted. For example, a
                  // maximum of 3000 gives 2500, keeping AutoID 2500 to 3000. A maximum of 500 or
                  // less deletes nothing.
                  if (maxID > 500)
                  {
                    int autoDeleteID = maxID - 500;

                    using (SqlCeCommand deleteAll = new SqlCeCommand(String.Format("DELETE FROM tblWeldReport WHERE  AutoID < {0}", autoDeleteID), DataStore.Connection))
                    {
                      try
                      {
                        result.recordsAffected = deleteAll.ExecuteNonQuery();
                      }
                      catch (Exception ex)
                      {
                        Helper.DebugMsg(string.Format("Failed: DeleteAllFromTblGeneral,", ex));
                      }
                    }
                  }
                  else
                    Helper.DebugMsg("MAX(AutoID) return value <= 500.\r\n");
                }
                else
                  Helper.DebugMsg("find MAX(AutoID) return value IS A system null.\r\n");
              }
              catch (Exception ex)
              {
                Helper.DebugMsg(string.Format("Failed: CheckPartID,", ex));
              }
            }
            else
              result.recordsAffected = 1;
          }
          catch (Exception ex)
          {
            Helper.DebugMsg(string.Format("Failed: CheckPartID,", ex));
          }
          // This is reached only after a successful open, because the query failures above are
          // caught inside.
          DataStore.ShutDown();
        }
        else
          Helper.DebugMsg("open impact db failed.\r\n");
      }
      catch (Exception ex)
      {
        Helper.DebugMsg(string.Format("Database Open Fail", ex));
      }
      return result;
    }
  }
}
