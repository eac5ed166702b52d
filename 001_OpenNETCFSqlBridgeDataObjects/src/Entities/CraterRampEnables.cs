namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The enables of the crater ramp state: the same ten-byte record as StartEnables.
    /// </summary>
    public class CraterRampEnables : StartEnables
    {
    }
}
