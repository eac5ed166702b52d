using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
   /// <summary>
   /// Stores the WireUsed record that the caller wrote into the view in the row of the bank and
   /// combo numbers in the message; the write side of GetWireUsed.
   /// </summary>
   public class SetWireUsed : Command
   {
      private const int BANK_NUMBER_OFFSET = 4;
      private const int COMBO_NUMBER_OFFSET = 6;

      private const string SQL = "UPDATE WireUsed "
         + "SET    WireUsedInchesLT = @WireUsedInchesLT, "
         + "       WireUsedInchesST = @WireUsedInchesST "
         + "WHERE  BankNumber = @BankNumber "
         + "AND    ComboNumber = @ComboNumber";

      public SetWireUsed( Message msg)
         : base(msg.MessageBytes)
      {
      }

      /// <summary>
      /// Bank and combo numbers take bytes 4 to 7, so the view name begins at byte 8.
      /// </summary>
      public override int GetViewNameOffset()
      {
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

         MemoryMappedFile mmFile;
         result.viewNumber = ViewManager.GetView( this.ViewName, out mmFile);

         byte[] data = new byte[WireUsed.Length];
         mmFile.Read( data, 0, data.Length);
         WireUsed entry = WireUsed.Deserialize( data);

         using(SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
         {
            cmd.Parameters.AddWithValue("@WireUsedInchesLT", (long)entry.WireUsedInchesLT);
            cmd.Parameters.AddWithValue("@WireUsedInchesST", (long)entry.WireUsedInchesST);
            cmd.Parameters.AddWithValue("@BankNumber", (int)this.BankNumber);
            cmd.Parameters.AddWithValue("@ComboNumber", (int)this.ComboNumber);

            // With no row for the bank and combo nothing changes and the count stays 0.
            result.recordsAffected = cmd.ExecuteNonQuery();
         }

         return result;
      }
   }
}
