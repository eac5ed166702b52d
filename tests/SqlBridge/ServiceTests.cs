/*
 * Runs the bridge service as a separate dotnet process, with its IPC folder set to this test's
 * folder, and plays the main application over the request and reply queues. The reply queue is
 * made before the service starts. The test then polls up to 200 × 50 ms for the request queue
 * file. Each request waits up to 10 s for one reply, whose 32-bit value at offset 8 is the result.
 * A failing command and a one-byte message each get -1, and a later request is still answered. The
 * finally block kills the service even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using OpenNETCF;
using OpenNETCF.SqlBridge.DataObjects;
using OpenNETCF.WindowsCE.Messaging;
using Xunit;

namespace Tests.SqlBridge
{
    /// <summary>The service from its start, with this test playing the main application.</summary>
    public class ServiceTests : BridgeTest
    {
        [Fact]
        public void Service_answers_commands_and_goes_on_after_a_failing_one()
        {
            Sql("INSERT INTO WireType (WireTypeID, [Metal TAG]) VALUES (1, 'ST')");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SqlBridge.Service.dll"));
            start.Environment["OPENNETCF_IPC_DIR"] = Folder;
            start.RedirectStandardError = true;
            using (P2PMessageQueue replies = new P2PMessageQueue(true, OpenNETCF.SqlBridge.Program.ReplyQueueName))
            using (Process service = Process.Start(start))
            using (P2PMessageQueue requests = new P2PMessageQueue(false, OpenNETCF.SqlBridge.Program.RequestQueueName))
            {
                try
                {
                    string queue = IpcFolder.PathOf(OpenNETCF.SqlBridge.Program.RequestQueueName, ".queue");
                    for (int i = 0; i < 200 && !File.Exists(queue); i++)
                        System.Threading.Thread.Sleep(50);

                    Func<Message, byte[]> ask = m =>
                    {
                        Assert.Equal(ReadWriteResult.OK, requests.Send(m));
                        Message answer = new Message();
                        Assert.Equal(ReadWriteResult.OK, replies.Receive(answer, 10000));
                        return answer.MessageBytes;
                    };

                    // The service opens the database in its own process; the base class opened it
                    // only in this one.
                    Assert.Equal(1, BitConverter.ToInt32(ask(BuildMessage(CommandIdentifier.OpenDatabase, DatabaseFile)), 8));
                    Assert.Equal(-1, BitConverter.ToInt32(ask(BuildMessage(CommandIdentifier.GetArcStartErrorTime, "X")), 8));
                    Assert.Equal(-1, BitConverter.ToInt32(ask(new Message(new byte[1])), 8));
                    byte[] got = ask(BuildMessage(CommandIdentifier.GetWireType, "Types"));
                    Assert.Equal((ushort)CommandIdentifier.GetWireType, BitConverter.ToUInt16(got, 0));
                    Assert.Equal(1, BitConverter.ToInt32(got, 8));
                    // The view holds the seeded WireTypeID as one byte, then the tag as
                    // single-byte characters, zero-padded.
                    Assert.Equal(new byte[] { 1, (byte)'S', (byte)'T', 0, 0, 0 }, ReadView("Types"));
                }
                finally
                {
                    service.Kill();
                }
            }
        }
    }
}
