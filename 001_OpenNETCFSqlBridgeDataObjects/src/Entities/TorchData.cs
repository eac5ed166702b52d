/*
 * Packs a torch record into a fixed 24-byte layout and back: a 16-bit ID at bytes 0–1, a 16-bit
 * resistance at bytes 2–3, and a 20-byte ASCII name field at bytes 4–23.
 */
using System;
using System.Text;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    [CLSCompliant(false)]
    public class TorchData : IEntity
    {
        public const Int32 Length = 24;

        public UInt16 TorchID;
        public UInt16 TorchResistance;
        public String TorchName;

        public byte[] Serialize()
        {
            int offset = 0;
            byte[] buffer = new byte[Length];
            Buffer.BlockCopy(BitConverter.GetBytes(TorchID), 0, buffer, offset, 2);
            offset += 2;
            Buffer.BlockCopy(BitConverter.GetBytes(TorchResistance), 0, buffer, offset, 2);
            offset += 2;
            byte[] name = Encoding.ASCII.GetBytes(TorchName);
            // At most 17 name bytes are copied, so bytes 21–23 always stay zero; for example, a
            // 25-character name keeps only its first 17.
            Buffer.BlockCopy(name, 0, buffer, offset, ((name.Length <= 17) ? name.Length : 17));
            offset += 20;
            return buffer;
        }

        public static TorchData Deserialize(byte[] data)
        {
            TorchData ret = new TorchData();
            int offset = 0;
            ret.TorchID = BitConverter.ToUInt16(data, offset);
            offset += 2;
            ret.TorchResistance = BitConverter.ToUInt16(data, offset);
            offset += 2;
            // This overwrites the last byte in the caller's own array. The decoded name keeps any
            // zero bytes as '\0' characters, because GetString does not stop at them.
            data[23] = 0;
            ret.TorchName = Encoding.ASCII.GetString(data, offset, 20);
            offset += 20;
            return ret;
        }
    }
}
