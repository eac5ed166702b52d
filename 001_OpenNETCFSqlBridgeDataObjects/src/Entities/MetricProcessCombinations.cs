using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The same 14-byte combination record as ProcessCombinations, for the metric catalogue.
    /// </summary>
    public class MetricProcessCombinations : ProcessCombinations
    {
    }
}
