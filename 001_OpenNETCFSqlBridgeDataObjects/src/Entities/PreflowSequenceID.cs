/*
 * Writes an Int16 sequence id into a 4-byte block. Only bytes 0–1 are set, and bytes 2–3 stay
 * zero.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class PreflowSequenceID : IEntity
    {
        public const int Length = 4;
        public Int16 SequenceID;
        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] data = new byte[Length];
            int index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(SequenceID), 0, data, index, sizeof(Int16));

            return data;
        }

        #endregion
    }
}
