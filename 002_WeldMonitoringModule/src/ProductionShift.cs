namespace WeldMonitoringModule
{
    /// <summary>
    /// The shift and day totals (GlobalVariables.objProductionShift). Nothing calls it yet.
    /// </summary>
    public class ProductionShift
    {
    }
}
