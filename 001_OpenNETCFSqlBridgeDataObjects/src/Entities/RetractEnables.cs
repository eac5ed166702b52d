namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The enables of the retract state: the same ten-byte record as StartEnables.
    /// </summary>
    public class RetractEnables : StartEnables
    {
    }
}
