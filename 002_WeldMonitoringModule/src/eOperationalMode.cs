namespace WeldMonitoringModule
{
    /// <summary>
    /// Operational modes named by the reports. SAFeatureMode is the non part tracking mode
    /// (MODE_NON_PART_TRACKING), in which the weld and joint reports carry no part.
    /// </summary>
    public enum eOperationalMode : byte
    {
        SAFeatureMode = GlobalVariables.MODE_NON_PART_TRACKING
    }
}
