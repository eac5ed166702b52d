/*
 * Answers a bank and combo lookup. The two numbers are read from the request bytes and bound to a
 * BankCombos query. Each matching row becomes a BankCombo entity, whose serialized bytes are
 * written into the memory-mapped view that ViewManager returns. The view is fetched before the
 * first row is read, so its number is in the result even when nothing matches. recordsAffected
 * then stays 0; otherwise it counts the records written.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;
using System.Data.SqlServerCe;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
   /// <summary>
   /// Command to Get the BankCombo information - row for specified combo number and specified bank number
   /// </summary>
   public class GetBankCombo : Command
   {
      /// <summary>
      /// The keys sit at fixed positions in the message: bank number in bytes 4-5 and combo number
      /// in bytes 6-7. Both are read as unsigned 16-bit values in the machine's byte order.
      /// </summary>
      private const int BANK_NUMBER_OFFSET = 4;
      private const int COMBO_NUMBER_OFFSET = 6;

      /// <summary>
      /// The LEFT JOINs keep a BankCombos row even when it has no matching combination or wire
      /// weight. In that case Weight comes back NULL and is stored as 0 below.
      /// </summary>
      private const string SQL = "SELECT     BankCombos.CombinationID, BankCombos.VoltageOrTrim, BankCombos.InductOrSharpArc, "
                                      + "BankCombos.WfsOrCurrent, BankCombos.AlloySelect, WireWeight.Weight, BankCombos.WeldTAG "
                                 + "FROM      BankCombos "
                                       + "LEFT JOIN Combinations ON BankCombos.CombinationID = Combinations.ComboID "
                                       + "LEFT JOIN WireWeight ON  Combinations.WireTypeID = WireWeight.TypeID "
                                       + "AND Combinations.WireSizeID = WireWeight.SizeID "
                                       + "AND Combinations.WireAlloyID = WireWeight.AlloyID "
                                 + "WHERE     BankNumber = @BankNumber "
                                 + "AND       ComboNumber = @ComboNumber";

      public GetBankCombo( Message msg)
         : base(msg.MessageBytes)
      {
      }

      public override int GetViewNameOffset()
      {
         // 8 is the first byte after the two 16-bit key fields at offsets 4 and 6.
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

         using(SqlCeCommand cmd = new SqlCeCommand( SQL, DataStore.Connection))
         {
            // The ushort values are cast to int so AddWithValue infers an integer parameter from
            // them.
            cmd.Parameters.AddWithValue("@BankNumber", (int)this.BankNumber);
            cmd.Parameters.AddWithValue("@ComboNumber", (int)this.ComboNumber);

            using( SqlCeResultSet rs = cmd.ExecuteResultSet( ResultSetOptions.Scrollable))
            {
               //get the FAM file
               MemoryMappedFile mmFile;
               result.viewNumber = ViewManager.GetView( this.ViewName, out mmFile);

               while (rs.Read())
               {
                  BankCombo bankCombo = new BankCombo();
                  object field;

                  // Bank and combo numbers are copied from the request, not from the row, so every
                  // record written echoes the requested pair.
                  bankCombo.BankNumber = this.BankNumber;
                  bankCombo.ComboNumber = this.ComboNumber;

                  field = rs["CombinationID"];
                  // Each numeric column maps NULL to 0. A value outside 0-65535 makes
                  // Convert.ToUInt16 throw OverflowException, which ends the whole command
                  // part-way through.
                  bankCombo.CombinationID = field is DBNull ? (ushort) 0 : Convert.ToUInt16(field);

                  field = rs["VoltageOrTrim"];
                  bankCombo.VoltageOrTrim = field is DBNull ? (ushort) 0 : Convert.ToUInt16(field);

                  field = rs["InductOrSharparc"];
                  bankCombo.InductOrSharparc = field is DBNull ? (ushort) 0 : Convert.ToUInt16( field);

                  field = rs["WfsOrCurrent"];
                  bankCombo.WfsOrCurrent = field is DBNull ? (ushort) 0 : Convert.ToUInt16( field);

                  field = rs["AlloySelect"];
                  bankCombo.AlloySelect = field is DBNull ? (ushort) 0 : Convert.ToUInt16( field);

                  field = rs["Weight"];
                  bankCombo.WireWeight = field is DBNull ? (ushort) 0 : Convert.ToUInt16( field);

                  field = rs["WeldTAG"];
                  bankCombo.WeldTag = field is DBNull ? string.Empty : field.ToString();

                  // Records are written back to back in the view, one serialized BankCombo per
                  // row, with a flush after each.
                  var bytes = bankCombo.Serialize();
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
