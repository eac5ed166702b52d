/*
 * Converts a weld file configuration to and from a 10-byte record. Serialize and Deserialize share
 * one layout, so a change to either must be mirrored in the other.
 */
using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities 
{
	internal class WeldFileConfig : IEntity
	{
		public WeldFileConfig()
		{}
		
		public WeldFileConfig(short weldConfigId, short sequencerSelection, bool triggerDualScheule, bool dualSchedule, bool triggerProgramSelect)
		{
			WeldConfigId = weldConfigId;
			SequencerSelection = sequencerSelection;
			TriggerDualScheule = triggerDualScheule;
			DualSchedule = dualSchedule;			
			TriggerProgramSelect = triggerProgramSelect;
		}

		public byte[] Serialize()
		{
			byte[] data = new byte[Length];
			int offset = 0;
			
			Buffer.BlockCopy(BitConverter.GetBytes(WeldConfigId), 0, data, offset, 2);
			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(SequencerSelection), 0, data, offset, 2);
			offset += 2;
			// Each bool is written as one byte (BitConverter gives 1 or 0) in a two-byte slot. The
			// flags therefore sit at offsets 4, 6 and 8, with zero bytes between them.
			Buffer.BlockCopy(BitConverter.GetBytes(TriggerDualScheule), 0, data, offset, 1);
			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(DualSchedule), 0, data, offset, 1);
			offset += 2;
			Buffer.BlockCopy(BitConverter.GetBytes(TriggerProgramSelect), 0, data, offset, 1);
			
			return data;
		}
		
		public static WeldFileConfig Deserialize(byte[] data)
		{
			int offset = 0;
            WeldFileConfig ent = new WeldFileConfig();

		    ent.WeldConfigId = BitConverter.ToInt16(data, offset); offset += 2;
		    ent.SequencerSelection = BitConverter.ToInt16(data, offset); offset += 2;
		    // Any nonzero byte reads as true, and the second byte of each slot is skipped. data
		    // must be at least 9 bytes long, or ToBoolean throws.
		    ent.TriggerDualScheule = BitConverter.ToBoolean(data, offset); offset += 2;
            ent.DualSchedule = BitConverter.ToBoolean(data, offset); offset += 2;
            ent.TriggerProgramSelect = BitConverter.ToBoolean(data, offset);

		    return ent;
		}
		
		public short WeldConfigId;
		public short SequencerSelection;
		public bool TriggerDualScheule;
		public bool DualSchedule;
		public bool TriggerProgramSelect;
		
        public static int Length = 10;
	}
}
