/*
 * Handles a close-database message by shutting down the shared DataStore and reporting one
 * affected record; asking it for a view-name offset throws NotImplementedException.
 */
using System;

using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class CloseDatabase : Command
    {
        public CloseDatabase(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            throw new NotImplementedException();
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            DataStore.ShutDown();
            // The count is fixed at 1, not read back from ShutDown.
            result.recordsAffected = 1;

            return result;
        }
    }
}
