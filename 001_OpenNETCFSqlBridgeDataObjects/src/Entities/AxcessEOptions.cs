/*
 * Packs four unsigned 16-bit option values into a fixed 8-byte buffer in the platform's byte
 * order: RMD at 0, AccuSpeed at 2, I1000 at 4 and I2000 at 6.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
  /// <summary>
  /// Description of AxcessEOptions.
  /// </summary>
  [CLSCompliant(false)]
  public class AxcessEOptions : IEntity
  {
    /// <summary>
    /// Serialize always returns exactly this many bytes, four fields of 2 bytes each.
    /// </summary>
    public const int Length = 8;
    public ushort RMD;
    public ushort AccuSpeed;
    public ushort I1000;
    public ushort I2000;

    public byte[] Serialize()
    {
      int position = 0;
      byte[] result = new byte[AxcessEOptions.Length];

      Buffer.BlockCopy(BitConverter.GetBytes(RMD), 0, result, position, 2);
      position += 2;
      Buffer.BlockCopy(BitConverter.GetBytes(AccuSpeed), 0, result, position, 2);
      position += 2;
      Buffer.BlockCopy(BitConverter.GetBytes(I1000), 0, result, position, 2);
      position += 2;
      Buffer.BlockCopy(BitConverter.GetBytes(I2000), 0, result, position, 2);

      return result;
    }
  }
}
