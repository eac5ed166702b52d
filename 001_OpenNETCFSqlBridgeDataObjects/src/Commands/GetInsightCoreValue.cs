/*
 * Builds a command that selects Value from InsightCoreSettings for a Key formatted from the first
 * four message bytes, read as an Int32. Process disposes the command when the using block ends and
 * returns a result with recordsAffected set to 1 and no view number assigned.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetInsightCoreValue : Command
    {
        private const string SQL1 = "SELECT Value FROM   InsightCoreSettings WHERE  Key = {0}";


        public GetInsightCoreValue(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // The view name starts at the first message byte, the same bytes that Index reads.
            return 0;
        }

        private int Index
        {
            get
            {
                return BitConverter.ToInt32(MessageBytes, 0);
            }
        }
        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

              using (SqlCeCommand cmd = new SqlCeCommand(string.Format(SQL1, Index), DataStore.Connection))
                {
                    
                    result.recordsAffected++;

                }
                return result;
        }
    }
}
