/*
 * Packs a weld configuration ID and a program number into a 4-byte record and reads them back,
 * each as a 16-bit value in BitConverter byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    internal class TriggerEnables : IEntity
    {
        public short Weld_Config_ID;
        public short Program_Number;

        public TriggerEnables() { }

        /// <summary>
        /// Arguments come in program-then-config order, while the byte layout puts Weld_Config_ID
        /// first at offset 0 and Program_Number at offset 2.
        /// </summary>
        public TriggerEnables(short program_number, short weld_config_ID)
        {
            this.Weld_Config_ID = weld_config_ID;
            this.Program_Number = program_number;
        }

        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] buffer = new byte[Length];
            int offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.Weld_Config_ID), 0, buffer, offset, 2);
            offset += 2;

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.Program_Number), 0, buffer, offset, 2);

            return buffer;
        }

        public static TriggerEnables Deserialize(byte[] data)
        {
            int offset = 0;

            TriggerEnables retVal = new TriggerEnables();

            retVal.Weld_Config_ID = BitConverter.ToInt16(data, offset);
            offset += 2;

            retVal.Program_Number = BitConverter.ToInt16(data, offset);

            return retVal;
        }

        /// <summary>
        /// Length is a mutable static that Serialize sizes its buffer from, so it must stay 4 to
        /// hold the two 2-byte fields.
        /// </summary>
        static public int Length = 4;
        #endregion
    }
}
