/*
 * Handles a request to release a numbered view. The view number is the 32-bit integer at byte
 * offset 4, just after the identifier. Process reports 1 record affected when
 * ViewManager.ReleaseView returns true, and 0 otherwise.
 */
using System;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    internal class ReleaseView : Command
    {
        const int c_numberOffset = 4;

        public ReleaseView(Message msg) : base(msg.MessageBytes)
        { }

        /// <summary>
        /// Gets the view number to be released
        /// </summary>
        private int ViewNumber
        {
            get { return BitConverter.ToInt32(this.MessageBytes, c_numberOffset); }
        }

        public override int GetViewNameOffset()
        {
            // Because this throws, the inherited ViewName property always fails for this command.
            throw new NotSupportedException("ReleaseView carries no view name");
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            result.recordsAffected = ViewManager.ReleaseView(this.ViewNumber) ? 1 : 0;

            return result;
        }
    }
}
