/*
 * Converts a weld config ID, combo number and weld file number to and from a 6-byte record of
 * three Int16 values at offsets 0, 2 and 4, in platform byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldListFileCopyInfo : IEntity
    {
        public const int Length = 6;

        /// <summary>
        /// Fields default to 0, which is what Serialize writes for any field left unset.
        /// </summary>
        public Int16 WeldConfigID = 0;
        public Int16 WeldComboNum = 0;
        public Int16 WeldFileNumber = 0;

        #region IEntity Members

        public byte[] Serialize()
        {
            Byte[] data = new Byte[WeldListFileCopyInfo.Length];
            Int32 offset = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldConfigID), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldComboNum), 0, data, offset, 2); offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(this.WeldFileNumber), 0, data, offset, 2); offset += 2;
                      
            return data;
        }

        public static WeldListFileCopyInfo Deserialize(Byte[] data)
        {
            WeldListFileCopyInfo listItem = new WeldListFileCopyInfo();
            int index = 0;

            // Reads the fields in the same order Serialize wrote them; fewer than 6 input bytes
            // makes BitConverter throw.
            listItem.WeldConfigID = BitConverter.ToInt16(data, index); index += 2;
            listItem.WeldComboNum = BitConverter.ToInt16(data, index); index += 2;
            listItem.WeldFileNumber = BitConverter.ToInt16(data, index); index += 2;

            return listItem;
        }

        #endregion
    }
}
