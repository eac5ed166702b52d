/*
 * Maps a weld file entry to a fixed 63-byte record and back. Serialize writes, in this order, four
 * shorts, 20 sequence-state shorts, three more shorts and up to 8 ASCII tag bytes, each short in
 * BitConverter byte order. Deserialize reads the same offsets. The layout adds up as 8 + 40 + 6
 * bytes of shorts, plus 8 tag bytes, plus one final zero byte, for 63.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class WeldList : IEntity
	{
		public static readonly int Length = 63;

		public short WeldFileID;
		public short BankID;
		public short WeldNumber;
		public short WeldComboNumber;
		public short[] SequenceStates = new short[20];
		public short WeldFileConfig;
		public short FileEnable;
		public short RetractStart;
		public string WeldTag;

		public WeldList() { }

		/// <summary>
		/// sequenceStates must hold exactly 20 values, or an ArgumentException is thrown. A null
		/// array throws NullReferenceException. The array is stored by reference, so later changes
		/// by the caller show in this object.
		/// </summary>
		public WeldList(short weldFileID, short bankID, short weldNumber, short comboNumber, short[] sequenceStates, short weldFileConfig, short fileEnable, short retractStart, string name)
		{
			this.WeldFileID = weldFileID;
			this.BankID = bankID;
			this.WeldNumber = weldNumber;
			this.WeldComboNumber = comboNumber;
			if (sequenceStates.Length != 20)
				throw new ArgumentException("sequenceStates should contain 20 elements");
			this.SequenceStates = sequenceStates;
			this.WeldFileConfig = weldFileConfig;
			this.FileEnable = fileEnable;
			this.RetractStart = retractStart;
			this.WeldTag = name;
		}

		/// <summary>
		/// WeldTag must be set first, because the default constructor leaves it null and
		/// Encoding.GetBytes throws on null.
		/// </summary>
		public byte[] Serialize()
		{
			// serialize weldfile into one long byte array
			byte[] weldFile = new byte[WeldList.Length];
			int position = 0;
			// write WeldfileID
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileID), 0, weldFile, position, 2);
			position += 2;
			// write Bank ID
			Buffer.BlockCopy(BitConverter.GetBytes(this.BankID), 0, weldFile, position, 2);
			position += 2;
			// write WeldNumber
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldNumber), 0, weldFile, position, 2);
			position += 2;
			// write WeldComboNumber
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldComboNumber), 0, weldFile, position, 2);
			position += 2;
			// write sequence states
			for (int i = 0; i < 20; i++)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceStates[i]), 0, weldFile, position, 2);
				position += 2;
			}
			// write WeldFileConfig
			Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileConfig), 0, weldFile, position, 2);
			position += 2;
			// write FileEnable
			Buffer.BlockCopy(BitConverter.GetBytes(this.FileEnable), 0, weldFile, position, 2);
			position += 2;
			// write RetractStart
			Buffer.BlockCopy(BitConverter.GetBytes(this.RetractStart), 0, weldFile, position, 2);
			position += 2;
			// write WeldTag
			byte[] weldTag = System.Text.Encoding.ASCII.GetBytes(this.WeldTag);
			// Tags longer than 8 bytes are cut to 8. Shorter tags leave the rest of the 8-byte
			// slot zero, since new arrays start zeroed.
			Buffer.BlockCopy(weldTag, 0, weldFile, position, weldTag.Length <= 8 ? weldTag.Length : 8);
			position += weldTag.Length <= 8 ? weldTag.Length : 8;
			// The zero goes right after the tag. For a tag "AB" at offsets 54-55 it lands on
			// offset 56; for a tag of 8 or more bytes it lands on the last byte, 62.
			weldFile[position] = 0;

			return weldFile;
		}

		public static WeldList Deserialize(byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentException("bytes cannot be null");
			// Longer arrays are accepted, and only the first 63 bytes are read.
			if (bytes.Length < Length)
				throw new ArgumentException("bytes must be WeldList.Length bytes in length");

			WeldList weldFile = new WeldList();

			// read bytes into weldfile instance
			int position = 0;
			// read WeldfileID
			weldFile.WeldFileID = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read Bank ID
			weldFile.BankID = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read WeldNumber
			weldFile.WeldNumber = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read WeldComboNumber
			weldFile.WeldComboNumber = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read sequence states
			weldFile.SequenceStates = new short[20];
			for (int i = 0; i < 20; i++)
			{
				weldFile.SequenceStates[i] = BitConverter.ToInt16(bytes, position);
				position += 2;
			}
			// read WeldFileConfig
			weldFile.WeldFileConfig = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read FileEnable
			weldFile.FileEnable = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read RetractStart
			weldFile.RetractStart = BitConverter.ToInt16(bytes, position);
			position += 2;
			// read WeldTag
			weldFile.WeldTag = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
			position += 8;
			bytes[position] = 0;

			return weldFile;
		}
	}
}
