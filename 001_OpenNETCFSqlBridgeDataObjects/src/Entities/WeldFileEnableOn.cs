/*
 * Converts one signed 16-bit bank configuration ID to and from a 2-byte buffer in the platform's
 * byte order.
 */
using System;
using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
  /// <summary>
  /// Description of WeldFileEnableOn.
  /// </summary>
  public class WeldFileEnableOn : IEntity
  {
    public const int Length = 2;
    public short BankConfigID;

    public byte[] Serialize()
    {
      byte[] serializedData = new byte[WeldFileEnableOn.Length];
      int position = 0;

      Buffer.BlockCopy(BitConverter.GetBytes(BankConfigID), 0, serializedData, position, 2);

      return serializedData;
    }

    /// <summary>
    /// Reads the ID from the first two bytes of data, and BitConverter throws when data has fewer
    /// than 2 bytes.
    /// </summary>
    public static WeldFileEnableOn Deserialize(byte[] data)
    {
      unchecked
      {
        WeldFileEnableOn newEntity = new WeldFileEnableOn();
        int position = 0;

        newEntity.BankConfigID = BitConverter.ToInt16(data, position);

        return newEntity;
      }
    }
  }
}
