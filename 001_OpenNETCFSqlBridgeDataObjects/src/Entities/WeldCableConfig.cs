/*
 * Holds a weld cable configuration record of nine 16-bit fields and converts it to and from an
 * 18-byte array. Serialize and Deserialize walk the fields in the same order, two bytes each in
 * the device's byte order: BankConfIDent at 0-1, TorchID at 2-3, and so on up to
 * SecondaryResistance at 16-17.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// Needed because the public fields use ushort, which is not CLS-compliant.
    /// </summary>
    [CLSCompliant(false)]
    public class WeldCableConfig : IEntity
    {
        public short BankConfIDent;
        public ushort TorchID, TorchResistance, StudOrSense, PositiveLength, PositiveSize, NegativeLength, NegativeSize, SecondaryResistance;
        public const int Length = 18;

        public byte[] Serialize()
        {
            int index = 0;
            byte[] data = new byte[Length];

            Buffer.BlockCopy(BitConverter.GetBytes(BankConfIDent), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TorchID), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TorchResistance), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(StudOrSense), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(PositiveLength), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(PositiveSize), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(NegativeLength), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(NegativeSize), 0, data, index, 2);
            index += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(SecondaryResistance), 0, data, index, 2);

            return data;
        }

        /// <summary>
        /// Mirrors Serialize; data must hold at least 18 bytes. The eight ushort fields are read
        /// unsigned, so a stored 0xFFFF comes back as 65535 rather than -1.
        /// </summary>
        public static WeldCableConfig Deserialize(byte[] data)
        {
            WeldCableConfig res = new WeldCableConfig();

            int index = 0;
            res.BankConfIDent = BitConverter.ToInt16(data, index);
            index += 2;
            res.TorchID = BitConverter.ToUInt16(data, index);
            index += 2;
            res.TorchResistance = BitConverter.ToUInt16(data, index);
            index += 2;
            res.StudOrSense = BitConverter.ToUInt16(data, index);
            index += 2;
            res.PositiveLength = BitConverter.ToUInt16(data, index);
            index += 2;
            res.PositiveSize = BitConverter.ToUInt16(data, index);
            index += 2;
            res.NegativeLength = BitConverter.ToUInt16(data, index);
            index += 2;
            res.NegativeSize = BitConverter.ToUInt16(data, index);
            index += 2;
            res.SecondaryResistance = BitConverter.ToUInt16(data, index);

            return res;
        }
    }
}
