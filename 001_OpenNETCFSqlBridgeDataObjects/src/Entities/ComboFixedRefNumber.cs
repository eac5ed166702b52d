/*
 * Serializes one signed 16-bit reference number into a 2-byte buffer in the platform's byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
  /// <summary>
  /// Description of ComboFixedRefNumber.
  /// </summary>
  public class ComboFixedRefNumber : IEntity
  {
    public const int Length = 2;
    public short RefNumber;

    public byte[] Serialize()
    {
      byte[] result = new byte[ComboFixedRefNumber.Length];

      int position = 0;
      Buffer.BlockCopy(BitConverter.GetBytes(RefNumber), 0, result, position, 2);
      position += 2;
      
      return result;
    }
  }
}
