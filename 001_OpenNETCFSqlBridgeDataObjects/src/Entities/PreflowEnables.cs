namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The enables of the preflow state: the same ten-byte record as StartEnables.
    /// </summary>
    public class PreflowEnables : StartEnables
    {
    }
}
