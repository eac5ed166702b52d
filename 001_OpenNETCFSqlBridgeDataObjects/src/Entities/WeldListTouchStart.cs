using System;
using System.Data;
using System.Data.SqlClient;
using OpenNETCF.SqlBridge.DataObjects;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	/// <summary>
	/// A struct representing the touch start setting of a weld.
	/// </summary>
	public class WeldListTouchStart:IEntity
	{ 
		/// <summary>
		/// The current weld number to touch
		/// </summary>
		public Int16 WeldNumber;
		/// <summary>
		/// The weld file touch start setting.
		/// </summary>
		public Int16 WeldFileTouchStart;
		/// <summary>
		/// The length in bytes of this structure.
		/// </summary>
		public const int Length = 4;

		/// <summary>
		/// Serializes this structure to a byte[].
		/// </summary>
		/// <returns>The byte[] representation of this structure.</returns>
		public byte[] Serialize()
		{
			// Layout: WeldNumber at 0 and WeldFileTouchStart at 2, matching Length of 4.
			byte[] msg = new byte[4];

			int offset = 0;
			// Copy the weld number into the streaming array
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldNumber), 0, msg, offset, 2); offset += 2;
			// Copy the touch start setting into the streaming array
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileTouchStart), 0, msg, offset, 2); 

			return msg;
		}
		/// <summary>
		/// Constructs a new object from a byte array
		/// </summary>
		/// <param name="data">Data source</param>
		/// <returns>New object</returns>
		public static WeldListTouchStart Deserialize(byte[] data)
		{
			WeldListTouchStart value = new WeldListTouchStart();
			
			int offset = 0;

			// data must hold at least 4 bytes, or BitConverter throws.
			value.WeldNumber = BitConverter.ToInt16(data, offset); offset += 2;
			value.WeldFileTouchStart = BitConverter.ToInt16(data, offset);
			return value;
		}
	}
}
