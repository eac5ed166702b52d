/*
 * Serializes four Int16 trigger-state values into a 16-byte record in platform byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class ConfigTriggerStateInfo: IEntity
    {
        public const int Length = 16;    // bytes;

        public Int16 SequencerSelection;
        public Int16 TDS;
        public Int16 DS;
        public Int16 TPS;

        #region IEntity Members
        public byte[] Serialize()
        {
            // Only bytes 0-7 are written; bytes 8-15 of the 16-byte buffer stay zero.
            Byte[] data = new Byte[ConfigTriggerStateInfo.Length];
            Int32 offset = 0;

            // Each field is copied as exactly two bytes, and the offset advances so that the
            // fields sit back to back.
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequencerSelection), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.TDS), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.DS), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.TPS), 0, data, offset, 2);

            return data;
        }
        #endregion
    }
}
