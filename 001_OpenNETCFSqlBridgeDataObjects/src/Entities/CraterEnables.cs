namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The enables of the crater state: the same ten-byte record as StartEnables.
    /// </summary>
    public class CraterEnables : StartEnables
    {
    }
}
