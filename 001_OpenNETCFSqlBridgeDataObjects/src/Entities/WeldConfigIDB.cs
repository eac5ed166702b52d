using System;
using System.Data;
using System.Data.SqlClient;
using OpenNETCF.SqlBridge.DataObjects;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	/// <summary>
	/// A struct representing the configuration of a weld.
	/// </summary>
	public class WeldConfigIDB : IEntity
	{
		/// <summary>
		/// The configuration Id for the weld.
		/// </summary>
		public Int16 ConfigID;
		/// <summary>
		/// The length in bytes of this structure.
		/// </summary>
		public const int Length = 2;

		/// <summary>
		/// Serializes this structure to a byte[].
		/// </summary>
		/// <returns>The byte[] representation of this structure.</returns>
		public byte[] Serialize()
		{
			// The single ConfigID occupies both bytes, matching Length of 2.
			byte[] msg = new byte[2];

			int offset = 0;
			// Copy the configuration Id into the streaming array
			Buffer.BlockCopy(BitConverter.GetBytes(this.ConfigID), 0, msg, offset, 2); offset += 2;

			return msg;
		}
	}
}
