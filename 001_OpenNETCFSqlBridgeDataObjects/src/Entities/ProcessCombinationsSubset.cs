using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The same 14-byte combination record as ProcessCombinations, for the machine-size subset.
    /// </summary>
    public class ProcessCombinationsSubset : ProcessCombinations
    {
    }
}
