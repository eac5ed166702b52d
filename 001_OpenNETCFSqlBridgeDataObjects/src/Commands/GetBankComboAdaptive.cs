/*
 * Fetches the AdaptiveOnOff cell for one bank and combo pair, keyed by bytes 4-7 of the request,
 * and writes it into the memory-mapped view from ViewManager as a two-byte unsigned value.
 * recordsAffected is set to 1 whether or not a row matched.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
   /// <summary>
   /// Command to Get the BankCombo Adaptive value - cell for specified combo number and specified bank number
   /// </summary>
   public class GetBankComboAdaptive : Command
   {
      private const int BANK_NUMBER_OFFSET = 4;
      private const int COMBO_NUMBER_OFFSET = 6;

      private const string SQL2 = "SELECT AdaptiveOnOff "
         + "FROM   BankCombos "
         + "WHERE  BankNumber = @BankNumber "
         + "AND    ComboNumber = @ComboNumber";

      public GetBankComboAdaptive( Message msg)
         : base(msg.MessageBytes)
		{
		}

      public override int GetViewNameOffset()
      {
         // 8 is the first byte past the two 16-bit key fields at offsets 4 and 6.
         return 8;
      }

      private ushort BankNumber
      {
         get
         {
            return BitConverter.ToUInt16( MessageBytes, BANK_NUMBER_OFFSET);
         }
      }

      private ushort ComboNumber
      {
         get
         {
            return BitConverter.ToUInt16( MessageBytes, COMBO_NUMBER_OFFSET);
         }
      }

      public override ProcessResult Process()
      {
         ProcessResult result = new ProcessResult();
         using (SqlCeCommand cmd = new SqlCeCommand(SQL2, DataStore.Connection))
         {
            cmd.Parameters.AddWithValue("@BankNumber", (int)BankNumber);
            cmd.Parameters.AddWithValue("@ComboNumber", (int)ComboNumber);

            // ExecuteScalar returns null when no row matches, and Convert.ToUInt16 turns that into
            // 0. A NULL cell arrives as DBNull, and a value above 65535 overflows. Either one
            // makes the conversion throw before the view is touched.
            object obj = cmd.ExecuteScalar();
            ushort value = Convert.ToUInt16(obj);

            //get the FAM file
            MemoryMappedFile mmFile;
            result.viewNumber = ViewManager.GetView(this.ViewName, out mmFile);

            byte[] bytes = BitConverter.GetBytes(value);
            mmFile.Write(bytes, 0, bytes.Length);

            result.recordsAffected++;
         }
			return result;
      }
   }
}
