/*
 * Serializes a wire size as a 22-byte record: the signed 16-bit ID at bytes 0–1, then an ASCII
 * name field of 20 bytes.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
  /// <summary>
  /// Description of SelectedWireSizes.
  /// </summary>
  public class SelectedWireSizes : IEntity
  {
    public const int Length = 22;
    public short WireSizeID;
    public string SizeName; 

    public byte[] Serialize() 
    { 
      byte[] result = new byte[SelectedWireSizes.Length];

      int position = 0;
      Buffer.BlockCopy(BitConverter.GetBytes(WireSizeID), 0, result, position, 2);
      position += 2;

      byte[] temp = Encoding.ASCII.GetBytes(this.SizeName);
      // At most 15 name bytes are copied, so a name like "0.035" fills bytes 2–6 and the rest
      // stays zero. A null SizeName makes GetBytes throw ArgumentNullException.
      Buffer.BlockCopy(temp, 0, result, position, (temp.Length <= 15) ? temp.Length : 15);
      position += 20;

      return result;
    }
  }
}
