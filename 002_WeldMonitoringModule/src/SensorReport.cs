namespace WeldMonitoringModule
{
    /// <summary>
    /// The periodic sensor report (GlobalVariables.objSensorReport). Nothing calls it yet.
    /// </summary>
    public class SensorReport
    {
    }
}
