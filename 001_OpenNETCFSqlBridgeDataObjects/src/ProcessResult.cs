namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>
    /// What a command's Process() hands back to the service, which answers the client with it: the
    /// view the records went to, how many records were read or written, and the id of a new row.
    /// </summary>
    public class ProcessResult
    {
        public int viewNumber;
        public int recordsAffected;
        public int newId;
    }
}
