/*
 * Copies the contents of SPIFlashVariables into the memory-mapped view. The query has no
 * parameters and no filter, so every row is read, mapped onto an I2CInformation entity and written
 * in turn as serialized bytes. No field is parsed from the request here. recordsAffected counts
 * the rows written and stays 0 for an empty table.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;
using System.Data.SqlServerCe;


namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class GetI2CInformation : Command
	{

      private const string SQL = "SELECT     EngineSize, FeederType, UpgradeSerialNumber, BaseMachineSerialNumber "
                                      + "FROM       SPIFlashVariables";

		public GetI2CInformation( Message msg)
         : base(msg.MessageBytes)
		{
		}

      public override int GetViewNameOffset()
      {
         // This is 4, where the bank and combo commands use 8 because they read two 16-bit keys at
         // bytes 4-7.
         return 4;
      }

      public override ProcessResult Process()
      {
         ProcessResult result = new ProcessResult();

         // string.Format with no arguments returns SQL unchanged, because the text has no
         // placeholders.
         using(SqlCeCommand cmd = new SqlCeCommand( string.Format( SQL), DataStore.Connection))
         {
            using( SqlCeResultSet rs = cmd.ExecuteResultSet( ResultSetOptions.Scrollable))
            {
               //get the FAM file
               MemoryMappedFile mmFile;
               result.viewNumber = ViewManager.GetView( this.ViewName, out mmFile);

               while (rs.Read())
               {
                  I2CInformation bankProps = new I2CInformation();
                  object field;
  
                  field = rs["EngineSize"];
                  // Numeric fields map NULL to 0 and string fields map NULL to an empty string
                  // before serialization. A numeric value outside 0-65535 throws
                  // OverflowException.
                  bankProps.EngineSize = field is DBNull ? (ushort) 0 : Convert.ToUInt16(field);

                  field = rs["FeederType"];
                  bankProps.FeederType = field is DBNull ? (ushort) 0 : Convert.ToUInt16( field);

                  field = rs["UpgradeSerialNumber"];
                  bankProps.UpgradeSerialNumber = field is DBNull ? string.Empty : field.ToString();

                  field = rs["BaseMachineSerialNumber"];
                  bankProps.BaseMachineSerialNumber = field is DBNull ? string.Empty : field.ToString();

                  var bytes = bankProps.Serialize();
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
