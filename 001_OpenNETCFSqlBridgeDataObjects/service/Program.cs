using System;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge
{
    /// <summary>
    /// The SqlBridge service's start: it waits on its named request queue for the main application's
    /// command messages, runs each command and answers on the reply queue with the ProcessResult.
    /// </summary>
    public static class Program
    {
        public const string RequestQueueName = "SqlBridgeRequest";
        public const string ReplyQueueName = "SqlBridgeReply";

        public static int Main(string[] args)
        {
            string requestName = args.Length > 0 ? args[0] : RequestQueueName;
            string replyName = args.Length > 1 ? args[1] : ReplyQueueName;

            using (P2PMessageQueue requests = new P2PMessageQueue(true, requestName))
            using (P2PMessageQueue replies = new P2PMessageQueue(false, replyName))
            {
                Console.Error.WriteLine("SqlBridge: waiting on {0}, answering on {1}", requestName, replyName);
                while (true)
                {
                    Message msg = new Message();
                    if (requests.Receive(msg, -1) == ReadWriteResult.OK)
                        replies.Send(new Message(Answer(msg)));
                }
            }
        }

        /// <summary>
        /// Runs one command message. The answer is the command identifier followed by the result's
        /// viewNumber, recordsAffected and newId, each a little-endian 32-bit integer. A message with
        /// no command, or a command that throws, is answered with recordsAffected -1.
        /// </summary>
        public static byte[] Answer(Message msg)
        {
            ProcessResult result;
            try
            {
                result = CommandFactory.GetCommand(msg).Process();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SqlBridge: command failed: {0}", ex.Message);
                result = new ProcessResult();
                result.recordsAffected = -1;
            }

            byte[] answer = new byte[16];
            if (msg.MessageBytes != null && msg.MessageBytes.Length >= 2)
                Array.Copy(msg.MessageBytes, answer, 2);
            BitConverter.GetBytes(result.viewNumber).CopyTo(answer, 4);
            BitConverter.GetBytes(result.recordsAffected).CopyTo(answer, 8);
            BitConverter.GetBytes(result.newId).CopyTo(answer, 12);
            return answer;
        }
    }
}
