using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects
{
	/// <summary>
	/// Returns the RegionID of the region marked as selected, as a 16-bit value.
	/// </summary>
	public class GetRegionSelected : Command
	{
        /// <summary>
        /// If several rows are selected, ExecuteScalar returns only the first row's RegionID.
        /// </summary>
        private const string SQL = "SELECT RegionID " +
									"FROM   RegionConfig " +
									"WHERE  (Selected = 'True')";  

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public GetRegionSelected (Message msg) : base(msg.MessageBytes) {}

		public override int GetViewNameOffset()
		{
			return 4;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Processes the command
		/// </summary>
		//------------------------------------------------------------------------------------
		public override ProcessResult Process()
		{
            ProcessResult result = new ProcessResult();
		
			using (SqlCeCommand cmd = new SqlCeCommand(String.Format(SQL), DataStore.Connection))
			{
				object rowValue = cmd.ExecuteScalar();
                // With no selected row, ExecuteScalar gives null and Convert.ToInt16 turns that
                // into 0, so 0 also means "none selected". A DBNull value would throw instead.
                Int16 currentRegionID = Convert.ToInt16(rowValue);
                MemoryMappedFile theView;

                result.viewNumber = ViewManager.GetView(ViewName, out theView);

                // BitConverter uses the machine's byte order, so two bytes are written in the
                // order the reader expects on the same device.
                byte[] serialized = BitConverter.GetBytes(currentRegionID);
                theView.Write(serialized, 0, serialized.Length);
                result.recordsAffected++;
	
            }
            
            return result;
		}
		
	}
}
