namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A SystemChangeLog entry of type 15 (auto-calibration done): the same 24-byte record as
    /// SystemLogNoBlob.
    /// </summary>
    public class AutoCalDoneLog : SystemLogNoBlob
    {
    }
}
