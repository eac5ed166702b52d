namespace WeldMonitoringModule
{
    /// <summary>
    /// The database version record (GlobalVariables.objActiveVersionTable). Nothing reads or
    /// writes it yet.
    /// </summary>
    public class TableVersion
    {
    }
}
