using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The same 12-byte bank configuration record as BankConfig, read for the second bank.
    /// </summary>
    [CLSCompliant(false)]
    public class BankConfigTwo : BankConfig
    {
    }
}
