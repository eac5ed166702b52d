/*
 * Updates the one WeldCableConfig row whose bank number is given in the message, using new values
 * taken from a shared memory-mapped view. The message supplies the current bank number at byte 4
 * as an unsigned 16-bit value. The view supplies a 6-byte DualRightTorchConfig record with the new
 * bank number, torch ID and torch resistance.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
  /// <summary>
  /// Description of SetDualRightTorchConfig.
  /// </summary>
  public class SetDualRightTorchConfig : Command
  {
    public SetDualRightTorchConfig(Message msg) : base(msg.MessageBytes) 
    {
    }

    private const int BANK_NUMBER_OFFSET = 4;

    private const string UPDATE_SQL = @"UPDATE    WeldCableConfig
SET       BankNumber = {1}, TorchID = {2}, TorchResistance = {3}
WHERE     (BankNumber = {0})";

    public override int GetViewNameOffset()
    {
      // The bank number is 2 bytes at offset 4, so the view name begins at 6.
      const int VIEW_NAME_OFFSET = BANK_NUMBER_OFFSET + 2;
      return VIEW_NAME_OFFSET;
    }

    #region Properties
    private ushort BankNumber
    {
      get
      {
        unchecked
        {
          return BitConverter.ToUInt16(MessageBytes, BANK_NUMBER_OFFSET);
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
      byte[] serializedData = new byte[6];
      // Exactly 6 bytes are read, which is the size this command expects for a serialized
      // DualRightTorchConfig.
      f.Read(serializedData, 0, serializedData.Length);

      // deserialize the structure
      Entities.DualRightTorchConfig row = Entities.DualRightTorchConfig.Deserialize(serializedData);

      String sql = String.Empty;
      // {0} is the bank number from the message and selects the row, while {1} can move that row
      // to a different bank number taken from the view.
      sql = String.Format(UPDATE_SQL, BankNumber, row.BankNumber, row.TorchID, row.TorchResistance);

      // popoulate the database with the record
      using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
      {
        // The number of rows updated is returned, and it is 0 when no row has the message's bank
        // number.
        result.recordsAffected = cmd.ExecuteNonQuery();
      }

      return result;
    }
  }
}
