/*
 * Reads the preflow sequence IDs of one weld number and serializes each into a shared
 * memory-mapped view. The weld number is a 32-bit integer at byte 4 of the message, and the view
 * name follows it. The returned ProcessResult carries the view number and the count of rows
 * written.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  /// <summary>
  /// Description of GetPreflowSequenceID.
  /// </summary>
  public class GetPreflowSequenceID : Command
  {
    private const int WELD_NUMBER_OFFSET = 4;

    public GetPreflowSequenceID(Message msg)
      : base(msg.MessageBytes)
    {
    }

    private const string SQL = @"SELECT PreflowID FROM   WeldList WHERE  Weld_Number = {0}";

    public override int GetViewNameOffset()
    {
      // The weld number occupies bytes 4 to 7, so the view name starts at 4 + 4 = 8.
      const int VIEW_NAME_OFFSET = WELD_NUMBER_OFFSET + 4;
      return VIEW_NAME_OFFSET;
    }

    private int Weld_Number
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); 
        }
      }
    }

    public override ProcessResult Process()
    {
      ProcessResult result = new ProcessResult();

      // The weld number is formatted straight into the WHERE clause as a decimal integer.
      using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL, this.Weld_Number), DataStore.Connection))
      using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
      {
        // create and open the view
        MemoryMappedFile f;
        result.viewNumber = ViewManager.GetView(this.ViewName, out f);

        while (rs.Read())
        {
          // create a structure
          PreflowSequenceID row = new PreflowSequenceID();

          // populate the structure
          object o;
          // A null PreflowID is written as 0, and a value outside the short range makes
          // Convert.ToInt16 throw OverflowException.
          o = rs["PreflowID"]; row.SequenceID = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

          // serialize to the file
          byte[] serializedData = row.Serialize();
          // Flushing after every row keeps the view up to date with all rows written so far.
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
