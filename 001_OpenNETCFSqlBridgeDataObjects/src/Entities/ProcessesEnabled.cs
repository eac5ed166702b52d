using System;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    /// <summary>
    /// A 2-byte record: the [Name ID] of one process whose enable flag matched the request.
    /// </summary>
    public class ProcessesEnabled : IEntity
    {
        public const int Length = 2;

        public Int16 ProcessId;

        public byte[] Serialize()
        {
            return BitConverter.GetBytes(ProcessId);
        }
    }
}
