/*
 * Reads the WireUsedInchesLT and WireUsedInchesST columns from WireUsed for the bank and combo
 * numbers in request bytes 4-7. Each matching row is wrapped in a WireUsed entity, and its
 * serialized bytes are written into the view obtained from ViewManager. recordsAffected is the
 * number of rows written, and 0 when the pair has no row.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
   public class GetWireUsed : Command
   {
      /// <summary>
      /// The layout matches the BankCombos commands: bank number in bytes 4-5, combo number in
      /// bytes 6-7, so the view name offset below is 8.
      /// </summary>
      private const int BANK_NUMBER_OFFSET = 4;
      private const int COMBO_NUMBER_OFFSET = 6;

      private const string SQL = "SELECT WireUsedInchesLT, "
         + "WireUsedInchesST "
         + "FROM   WireUsed "
         + "WHERE  BankNumber = @BankNumber "
         + "AND    ComboNumber = @ComboNumber";

      public GetWireUsed( Message msg)
         : base(msg.MessageBytes)
      {
      }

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

         using(SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
         {
            cmd.Parameters.AddWithValue("@BankNumber", (int)this.BankNumber);
            cmd.Parameters.AddWithValue("@ComboNumber", (int)this.ComboNumber);

            using( SqlCeResultSet rs = cmd.ExecuteResultSet( ResultSetOptions.Scrollable))
            {
               //create a WireUsed, fill its props, serialize, write to file

               //get the FAM file
               MemoryMappedFile mmFile;
               result.viewNumber = ViewManager.GetView( this.ViewName, out mmFile);

               while (rs.Read())
               {
                  WireUsed weldEntry = new WireUsed();
                  object field;
                  field = rs["WireUsedInchesLT"];
                  // These columns are read as 32-bit unsigned values, so totals above 65535 fit,
                  // unlike the ushort cells of the BankCombos commands. NULL becomes 0, and a
                  // negative value throws OverflowException.
                  weldEntry.WireUsedInchesLT = field is DBNull ? 0 : Convert.ToUInt32( field);

                  field = rs["WireUsedInchesST"];
                  weldEntry.WireUsedInchesST = field is DBNull ? 0 : Convert.ToUInt32( field);

                  var bytes = weldEntry.Serialize();
                  // Each row's bytes follow the previous row's in the view, and the view is
                  // flushed after every record.
                  mmFile.Write( bytes, 0, bytes.Length);
                  
                  mmFile.Flush();
                  result.recordsAffected++;
               }
               rs.Close();
            }
         }

			return result;
      }
   }
}
