/*
 * Lists the distinct wire alloys, as tag and ID, that appear in combinations with a given Visible
 * value. Each pair is serialized into a shared memory-mapped view as a SelectedWireAlloys entity.
 * The Visible value is a 32-bit integer at byte 4 of the message, and the view name follows it.
 * The result reports the view number and how many alloy rows were written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  /// <summary>
  /// Description of GetSelectedWireAlloys.
  /// </summary>
  public class GetSelectedWireAlloys : Command
  {
    private const int VISIBLE_OFFSET = 4;

    public GetSelectedWireAlloys(Message msg)
      : base(msg.MessageBytes)
    {
    }

    private const string SQL = @"SELECT DISTINCT WireAlloy.WireAlloyTAG, Combinations.WireAlloyID
FROM            WireAlloy INNER JOIN
      Combinations ON
              WireAlloy.WireAlloyID = Combinations.WireAlloyID
WHERE           (Combinations.Visible = {0})";

    public override int GetViewNameOffset()
    {
      // Visible occupies bytes 4 to 7, so the view name starts at 8.
      const int VIEW_NAME_OFFSET = VISIBLE_OFFSET + 4;
      return VIEW_NAME_OFFSET;
    }

    private int Visible
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, VISIBLE_OFFSET); 
        }
      }
    }

    public override ProcessResult Process()
    {
      ProcessResult result = new ProcessResult();

      // DISTINCT makes each alloy tag and ID pair appear once, even if many combinations use that
      // alloy.
      using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, this.Visible), DataStore.Connection))
      using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
      {
        // create and open the view
        MemoryMappedFile f;
        result.viewNumber = ViewManager.GetView(this.ViewName, out f);

        while (rs.Read())
        {
          // create a structure
          SelectedWireAlloys row = new SelectedWireAlloys();

          // populate the structure
          object o;
          // A null alloy ID becomes 0 and a null tag becomes an empty string, so every row still
          // serializes.
          o = rs["WireAlloyID"]; row.AlloyID = (o is DBNull) ? (short)0 : Convert.ToInt16(o);
          o = rs["WireAlloyTAG"]; row.AlloyName = (o is DBNull) ? String.Empty : o.ToString();

          // serialize to the file
          byte[] serializedData = row.Serialize();
          // Rows go into the view in result-set order, and each one is flushed at once.
          f.Write(serializedData, 0, serializedData.Length);
          f.Flush();

          // add to our total count
          result.recordsAffected++;
        }

        rs.Close();

        return result;
      }
    }
  }
}
