/*
 * Converts four Int16 weld settings to and from an 8-byte block in field order. The order is
 * combination number, combination id, volts/trim, then inductance/sharparc.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	internal class ProcessWrite : IEntity
    {
		public ProcessWrite() { }
		public ProcessWrite(short weld_Combination_Number, short combination_ID, short volts_or_trim, short inductance_or_sharparc)
		{
			Weld_Combination_Number = weld_Combination_Number;
			Combination_ID = combination_ID;
			Volts_or_Trim = volts_or_trim;
			Inductance_or_Sharparc = inductance_or_sharparc;
		}

        public short Weld_Combination_Number;
		public short Combination_ID;
		public short Volts_or_Trim;
		public short Inductance_or_Sharparc;

		/// <summary>
		/// Four shorts of 2 bytes each, 8 bytes in all.
		/// </summary>
		public static int Length = 2 + 2+2+2;

		#region IEntity Members

		public byte[] Serialize()
		{
			byte[] blob = new byte[ProcessWrite.Length];
			int index = 0;
            // Each field goes in at the next 2-byte offset: 0, 2, 4 and 6.
            Buffer.BlockCopy(BitConverter.GetBytes(Weld_Combination_Number), 0, blob, index, sizeof(short));
			index += sizeof(short);

			Buffer.BlockCopy(BitConverter.GetBytes(this.Combination_ID), 0, blob, index, sizeof(short));
			index += sizeof(short);

			Buffer.BlockCopy(BitConverter.GetBytes(this.Volts_or_Trim), 0, blob, index, sizeof(short));
			index += sizeof(short);

			Buffer.BlockCopy(BitConverter.GetBytes(this.Inductance_or_Sharparc), 0, blob, index, sizeof(short));
			return blob;
		}
		/// <summary>
		/// Reads offsets 0, 2, 4 and 6 in the same order Serialize writes them, so a round trip
		/// keeps every value.
		/// </summary>
		public static ProcessWrite Deserialize(byte[] data)
		{
			int index = 0;
			ProcessWrite entity = new ProcessWrite();
			entity.Weld_Combination_Number = BitConverter.ToInt16(data, index);
			index += 2;
			entity.Combination_ID = BitConverter.ToInt16(data, index);
			index += 2;
			entity.Volts_or_Trim = BitConverter.ToInt16(data, index);
			index += 2;
			entity.Inductance_or_Sharparc = BitConverter.ToInt16(data, index);
			return entity;
		}

		#endregion
    }
}
