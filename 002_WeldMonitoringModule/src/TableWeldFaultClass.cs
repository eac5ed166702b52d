namespace WeldMonitoringModule
{
    /// <summary>
    /// The weld fault classes (GlobalVariables.objActiveWeldFaultClass). Nothing reads or writes
    /// them yet.
    /// </summary>
    public class TableWeldFaultClass
    {
    }
}
