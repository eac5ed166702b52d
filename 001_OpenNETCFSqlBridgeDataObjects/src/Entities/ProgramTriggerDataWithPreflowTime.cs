using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 76-byte record: the weld configuration's four trigger selectors (as in
    /// ConfigTriggerStateInfo), then the preflow sequence state in StartSequenceState's 68-byte
    /// layout, its four enables under the names the commands fill them by.
    /// </summary>
    class ProgramTriggerDataWithPreflowTime : StartSequenceState, IEntity
    {
        public short SequencerSelection;
        public short TDS;
        public short DS;
        public short TPS;

        public short SmartEnable { get { return Enables[0]; } set { Enables[0] = value; } }
        public short TBDEnable { get { return Enables[1]; } set { Enables[1] = value; } }
        public short SimpleEnable { get { return Enables[2]; } set { Enables[2] = value; } }
        public short ManualEnable { get { return Enables[3]; } set { Enables[3] = value; } }

        public new byte[] Serialize()
        {
            byte[] data = new byte[4 * sizeof(short) + Length];
            Buffer.BlockCopy(BitConverter.GetBytes(SequencerSelection), 0, data, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(TDS), 0, data, 2, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(DS), 0, data, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(TPS), 0, data, 6, 2);
            base.Serialize().CopyTo(data, 4 * sizeof(short));
            return data;
        }
    }
}
