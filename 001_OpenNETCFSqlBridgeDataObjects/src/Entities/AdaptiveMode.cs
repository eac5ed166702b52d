using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Six-byte record: the combo (process program) ID, its adaptive mode and its process, each
    /// 2 bytes.
    /// </summary>
    public class AdaptiveMode : IEntity
    {
        public const int Length = 6;

        public short ComboIDent;
        public UInt16 AdaptiveModeID;
        public UInt16 ProcessID;

        public byte[] Serialize()
        {
            byte[] blob = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(ComboIDent), 0, blob, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(AdaptiveModeID), 0, blob, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessID), 0, blob, index, 2);

            return blob;
        }
    }
}
