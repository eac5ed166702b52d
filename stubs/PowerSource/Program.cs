// Stand-in for the welding power source, the device at the far end of the Weld Monitoring
// Module's Program.dNet1: it reads the power source's message queue (first argument, default
// PowerSource; the folder is OPENNETCF_IPC_DIR) and prints each ItAxE_* message the module sends,
// one line each: the message ID and its data bytes in hex.
using System;
using OpenNETCF.WindowsCE.Messaging;

namespace PowerSource
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "PowerSource";
            using (P2PMessageQueue queue = new P2PMessageQueue(true, name))
            {
                Console.Error.WriteLine("PowerSource: reading {0}", name);
                while (true)
                {
                    Message msg = new Message();
                    if (queue.Receive(msg, -1) != ReadWriteResult.OK)
                        continue;
                    byte[] b = msg.MessageBytes;
                    if (b.Length < 2)
                    {
                        Console.WriteLine("short message: {0}", BitConverter.ToString(b));
                        continue;
                    }
                    int id = b[0] | (b[1] << 8);
                    Console.WriteLine("0x{0:X4} {1}", id, BitConverter.ToString(b, 2));
                    Console.Out.Flush();
                }
            }
        }
    }
}
