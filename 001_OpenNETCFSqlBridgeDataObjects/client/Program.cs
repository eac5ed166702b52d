using System;
using System.IO;
using System.Text;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.Client
{
    /// <summary>
    /// Plays the welder's main application for the README example: sends one command message to the
    /// SqlBridge service and prints its answer and what the view then holds.
    /// Usage: SqlBridge.Client COMMAND [--fields HEX] [--write HEX] [NAME]
    ///   COMMAND   a CommandIdentifier name or number
    ///   --fields  bytes that follow the identifier in the message (the view name comes after them)
    ///   --write   a record written into the view before the command is sent (Set commands)
    ///   NAME      the view name, or for OpenDatabase the database file, sent as UTF-16
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: SqlBridge.Client COMMAND [--fields HEX] [--write HEX] [NAME]");
                return 2;
            }
            CommandIdentifier id = (CommandIdentifier)Enum.Parse(typeof(CommandIdentifier), args[0], true);
            byte[] fields = new byte[2];
            byte[] record = null;
            string name = "";
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--fields")
                    fields = Convert.FromHexString(args[++i]);
                else if (args[i] == "--write")
                    record = Convert.FromHexString(args[++i]);
                else
                    name = args[i];
            }

            bool isView = id != CommandIdentifier.OpenDatabase && name.Length > 0;
            if (isView)
            {
                File.Delete(IpcFolder.PathOf(name, ".view"));
                if (record != null)
                    using (MemoryMappedFile view = MemoryMappedFile.CreateInMemoryMap(name))
                        view.Write(record, 0, record.Length);
            }

            byte[] body = Encoding.Unicode.GetBytes(name);
            byte[] message = new byte[2 + fields.Length + body.Length];
            BitConverter.GetBytes((ushort)id).CopyTo(message, 0);
            fields.CopyTo(message, 2);
            body.CopyTo(message, 2 + fields.Length);

            using (P2PMessageQueue replies = new P2PMessageQueue(true, OpenNETCF.SqlBridge.Program.ReplyQueueName))
            using (P2PMessageQueue requests = new P2PMessageQueue(false, OpenNETCF.SqlBridge.Program.RequestQueueName))
            {
                if (requests.Send(new Message(message)) != ReadWriteResult.OK)
                {
                    Console.Error.WriteLine("the SqlBridge service is not running");
                    return 1;
                }
                Message answer = new Message();
                if (replies.Receive(answer, 10000) != ReadWriteResult.OK)
                {
                    Console.Error.WriteLine("no answer from the SqlBridge service");
                    return 1;
                }
                byte[] a = answer.MessageBytes;
                Console.WriteLine("{0}: viewNumber {1}, recordsAffected {2}, newId {3}", id,
                    BitConverter.ToInt32(a, 4), BitConverter.ToInt32(a, 8), BitConverter.ToInt32(a, 12));
            }

            if (isView && record == null && File.Exists(IpcFolder.PathOf(name, ".view")))
                Console.WriteLine("view {0}: {1}", name, Convert.ToHexString(File.ReadAllBytes(IpcFolder.PathOf(name, ".view"))));
            return 0;
        }
    }
}
