using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Fixed 76-byte record: the weld configuration's four trigger selectors (as in
    /// ConfigTriggerStateInfo), then the preflow sequence state in the 68-byte layout of
    /// StartSequenceState (IDs, the four enables, commands, RampByTime in a 2-byte slot, the rest).
    /// </summary>
    public class ProgramTriggerDataWithPreflowTime : IEntity
    {
        public const int Length = 4 * sizeof(short) + 34 * sizeof(short);

        public short SequencerSelection;
        public short TDS;
        public short DS;
        public short TPS;
        public short SeqStateID;
        public short SeqState;
        public short SmartEnable;
        public short TBDEnable;
        public short SimpleEnable;
        public short ManualEnable;
        public short VoltsCommand;
        public short MinVoltsCommand;
        public short MaxVoltsCommand;
        public short TrimCommand;
        public short MinTrimCommand;
        public short MaxTrimCommand;
        public short CurrentCommand;
        public short MinCurrentCommand;
        public short MaxCurrentCommand;
        public short WFSCommand;
        public short MinWFSCommand;
        public short MaxWFSCommand;
        public short InductanceCommand;
        public short MinInductanceCommand;
        public short MaxInductanceCommand;
        public short SharpArcCommand;
        public short MinSharpArcCommand;
        public short MaxSharpArcCommand;
        public bool RampByTime;
        public short RampUp;
        public short RampDown;
        public short MinRetractCommand;
        public short MaxRetractCommand;
        public short Timeout;
        public short MinTimeout;
        public short MaxTimeout;
        public short ScheduleIn;
        public short ScheduleOut;

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SequencerSelection), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TDS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(DS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TPS), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqStateID), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SeqState), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SmartEnable), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TBDEnable), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SimpleEnable), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ManualEnable), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(VoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinVoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxVoltsCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTrimCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(CurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinCurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxCurrentCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(WFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinWFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxWFSCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(InductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinInductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxInductanceCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SharpArcCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinSharpArcCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxSharpArcCommand), 0, data, offset, 2);
            offset += 2;
            // BitConverter gives one byte for a bool, so the second byte of this slot stays 0.
            Buffer.BlockCopy(BitConverter.GetBytes(RampByTime), 0, data, offset, 1);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampUp), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(RampDown), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinRetractCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxRetractCommand), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Timeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MinTimeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(MaxTimeout), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleIn), 0, data, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ScheduleOut), 0, data, offset, 2);

            return data;
        }
    }
}
