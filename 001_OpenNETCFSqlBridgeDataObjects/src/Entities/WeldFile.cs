/*
 * Packs a weld file into a fixed 1378-byte buffer. It holds four 2-byte IDs, then 20
 * sequence-state slots of SequenceState.Length bytes each, then the WeldFileConfig bytes. Empty
 * slots stay zero but still take their space, so the config always starts at 8 + 20 ×
 * SequenceState.Length. WeldFileConfig starts as null and Serialize calls it directly, so it must
 * be assigned before serializing.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    class WeldFile : IEntity
    {
        public Int16 WeldFileID;
        public Int16 BankID;
        public Int16 WeldNumber;
        public Int16 WeldComboNumber;
        /// <summary>
        /// Serialize loops over exactly 20 slots, so resizing this array does not change the
        /// layout.
        /// </summary>
        public SequenceState[] SequenceStates = new SequenceState[20];
        public WeldFileConfig WeldFileConfig = null;
		/// <summary>
		/// Must cover the 8 header bytes, 20 sequence states and the config. The sizes of those
		/// last two are defined in their own entity classes.
		/// </summary>
		readonly int structLength = 1378;

        public WeldFile()
        {
        }

        public WeldFile(Int16 weldFileID, Int16 bankID, Int16 weldNumber, Int16 comboNumber)
        {
            WeldFileID = weldFileID;
            BankID = bankID;
            WeldNumber = weldNumber;
            WeldComboNumber = comboNumber;
        }

		public byte[] Serialize()
		{
			byte[] buf = new byte[structLength];
			int curpos = 0;
			Buffer.BlockCopy(BitConverter.GetBytes(WeldFileID), 0, buf, curpos, 2);
			curpos += 2;//sizeof(ushort);
			Buffer.BlockCopy(BitConverter.GetBytes(BankID), 0, buf, curpos, 2);
			curpos += 2;//sizeof(ushort);
			Buffer.BlockCopy(BitConverter.GetBytes(WeldNumber), 0, buf, curpos, 2);
			curpos += 2;//sizeof(ushort);
			Buffer.BlockCopy(BitConverter.GetBytes(WeldComboNumber), 0, buf, curpos, 2);
			curpos += 2;//sizeof(ushort);

			for (int i = 0; i < 20; i++)
			{
				if (SequenceStates[i] != null)
				{
					Buffer.BlockCopy(SequenceStates[i].Serialize(), 0, buf, curpos, SequenceState.Length);
				}
				// The cursor moves even for an empty slot, which keeps the later states and the
				// config at fixed offsets.
				curpos += SequenceState.Length;
			}

			Buffer.BlockCopy(WeldFileConfig.Serialize(), 0, buf, curpos, WeldFileConfig.Length);
			return buf;
		}
	}
}
