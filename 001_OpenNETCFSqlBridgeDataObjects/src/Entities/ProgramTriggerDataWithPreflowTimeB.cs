using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// The same 76-byte record as ProgramTriggerDataWithPreflowTime, for the B channel.
    /// </summary>
    class ProgramTriggerDataWithPreflowTimeB : ProgramTriggerDataWithPreflowTime
    {
    }
}
