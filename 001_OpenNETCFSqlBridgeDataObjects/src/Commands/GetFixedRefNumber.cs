/*
 * Looks up the distinct fixed reference numbers of the process programs that match one wire type,
 * wire alloy, wire size and gas combination. It writes them into a shared memory-mapped view. The
 * four IDs are read as 32-bit integers from the incoming message bytes and formatted into the
 * query. Each result row becomes a FixedRefNumber entity, is serialized into the view and is
 * counted in the returned ProcessResult.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  /// <summary>
  /// Description of GetFixedRefNumber.
  /// </summary>
  public class GetFixedRefNumber : Command
  {
    /// <summary>
    /// Byte offsets into MessageBytes of the four 4-byte query parameters: wire type at 4, alloy at
    /// 8, size at 12 and gas at 16, so together they fill bytes 4 through 19.
    /// </summary>
    private const int WIRE_ALLOY_ID_OFFSET = 8;
    private const int WIRE_TYPE_ID_OFFSET = 4;
    private const int WIRE_SIZE_ID_OFFSET = 12;
    private const int GAS_ID_OFFSET = 16;

    public GetFixedRefNumber(Message msg)
      : base(msg.MessageBytes)
    {
    }

    private const string SQL = @"SELECT DISTINCT ProcessProgram.[Fixed Ref Number]
FROM            Combinations INNER JOIN
      WireType ON
              Combinations.WireTypeID = WireType.WireTypeID INNER JOIN
      WireAlloy ON
              Combinations.WireAlloyID = WireAlloy.WireAlloyID INNER JOIN
      GasType ON
              Combinations.GasID = GasType.[Gas ID] INNER JOIN
      WireSize ON
              Combinations.WireSizeID = WireSize.[Wire Size ID] INNER JOIN
      ProcessName ON
              Combinations.ProcessProgramID = ProcessName.[Name ID] INNER JOIN
      ProcessProgram ON
              Combinations.ProcessProgramID = ProcessProgram.[Process Program ID]
WHERE           (Combinations.ProcessProgramID > 0) AND
             (WireType.WireTypeID = {0}) AND
             (WireAlloy.WireAlloyID = {1}) AND
             (WireSize.[Wire Size ID] = {2}) AND
             (GasType.[Gas ID] = {3})";

    public override int GetViewNameOffset()
    {
      // The view name follows the last 4-byte parameter, so 16 + 4 gives 20.
      const int VIEW_NAME_OFFSET = GAS_ID_OFFSET + 4;
      return VIEW_NAME_OFFSET;
    }

    private int WireTypeID
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, WIRE_TYPE_ID_OFFSET); 
        }
      }
    }

    private int WireAlloyId
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, WIRE_ALLOY_ID_OFFSET); 
        }
      }
    }

    private int WireSizeId
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, WIRE_SIZE_ID_OFFSET); 
        }
      }

    }

    private int GasId
    {
      get { 
        unchecked 
        {
          return BitConverter.ToInt32(MessageBytes, GAS_ID_OFFSET); 
        }
      }
    }

    public override ProcessResult Process()
    {

      ProcessResult result = new ProcessResult();
      string sql = SQL;
      
      // The IDs fill the placeholders in the order type {0}, alloy {1}, size {2}, gas {3}. The
      // query runs before the view is opened, so if the query fails, this call opens no view.
      using (SqlCeCommand cmd = new SqlCeCommand(String.Format(sql, WireTypeID, WireAlloyId, WireSizeId, GasId), DataStore.Connection))
      using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
      {
        // create and open the view
        MemoryMappedFile f;
        // ViewManager supplies the view number, which goes back to the caller in the result, and
        // the memory-mapped file that the rows are written into.
        result.viewNumber = ViewManager.GetView(this.ViewName, out f);

        while (rs.Read())
        {
          // create a structure
          FixedRefNumber row = new FixedRefNumber();

          // populate the structure
          object o;
          // A null reference number is written as 0, and Convert.ToInt16 throws OverflowException
          // for a value outside the short range.
          o = rs["Fixed Ref Number"]; row.RefNumber = (o is DBNull) ? (short)0 : Convert.ToInt16(o);

          // serialize to the file
          byte[] serializedData = row.Serialize();
          // Each row is written right after the previous one in result-set order, and flushing per
          // row keeps the view current even if a later row fails.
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
