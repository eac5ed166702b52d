/*
 * Converts a process program id and an adaptive mode to and from a 4-byte block of two Int16
 * values.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Bytes 0–1 hold ProcessProgram_id, and bytes 2–3 hold Adaptive_mode.
    /// </summary>
    class AdaptiveModeWrite : IEntity
    {
        public AdaptiveModeWrite() { }
        /// <summary>
        /// The constructor takes the mode first and the id second, the reverse of the byte order.
        /// </summary>
        public AdaptiveModeWrite(short adaptive_mode, short processprogram_ID)
        {
            ProcessProgram_id = processprogram_ID;
            Adaptive_mode = adaptive_mode;
        }
        public short ProcessProgram_id;
        public short Adaptive_mode;
        /// <summary>
        /// 2 + 2 bytes, one for each Int16.
        /// </summary>
        public static int Length = 2 + 2;

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] blob = new byte[Length];
            int index = 0;
            // BitConverter writes each short in the machine's byte order, so Deserialize must run
            // with the same order.
            Buffer.BlockCopy(BitConverter.GetBytes(ProcessProgram_id), 0, blob, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(Adaptive_mode), 0, blob, index, 2);
            return blob;
        }
        /// <summary>
        /// Fields are read back in the order they were written, and an array shorter than 4 bytes
        /// makes BitConverter throw.
        /// </summary>
        public static AdaptiveModeWrite Deserialize(byte[] data)
        {
            int index = 0;
            AdaptiveModeWrite adaptiveModeEntity = new AdaptiveModeWrite();
            adaptiveModeEntity.ProcessProgram_id = BitConverter.ToInt16(data, index);
            index += 2;
            adaptiveModeEntity.Adaptive_mode = BitConverter.ToInt16(data, index);
            return adaptiveModeEntity;
        }

        #endregion
    }
}
