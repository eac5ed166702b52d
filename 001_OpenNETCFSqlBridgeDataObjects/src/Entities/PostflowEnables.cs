namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The enables of the postflow state: the same ten-byte record as StartEnables.
    /// </summary>
    public class PostflowEnables : StartEnables
    {
    }
}
