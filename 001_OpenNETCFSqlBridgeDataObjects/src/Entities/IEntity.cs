namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>A record that travels through a view: it gives its bytes.</summary>
    public interface IEntity
    {
        byte[] Serialize();
    }
}
