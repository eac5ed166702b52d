// Stand-in for OpenNETCF.WindowsCE.Messaging.P2PMessageQueue, Windows CE's named point-to-point
// message queue: a Unix domain datagram socket in the IPC folder. The reading end binds the name;
// a writing end sends each Message as one datagram.
using System;
using System.IO;
using System.Net.Sockets;

namespace OpenNETCF.WindowsCE.Messaging
{
    public enum ReadWriteResult { OK, Timeout, Disconnected }

    public class P2PMessageQueue : IDisposable
    {
        const int MaxMessageSize = 65536;
        readonly Socket socket;
        readonly string path;
        readonly bool readAccess;

        public P2PMessageQueue(bool readAccess, string name)
        {
            this.readAccess = readAccess;
            path = OpenNETCF.IpcFolder.PathOf(name, ".queue");
            socket = new Socket(AddressFamily.Unix, SocketType.Dgram, ProtocolType.Unspecified);
            if (readAccess)
            {
                File.Delete(path);
                socket.Bind(new UnixDomainSocketEndPoint(path));
            }
        }

        public string QueueName { get { return Path.GetFileNameWithoutExtension(path); } }

        /// <summary>Waits up to timeout milliseconds (-1: forever) for one message.</summary>
        public ReadWriteResult Receive(Message msg, int timeout)
        {
            if (!readAccess)
                throw new InvalidOperationException("queue opened for writing");
            if (!socket.Poll(timeout < 0 ? -1 : timeout * 1000, SelectMode.SelectRead))
                return ReadWriteResult.Timeout;
            byte[] buffer = new byte[MaxMessageSize];
            int n = socket.Receive(buffer);
            Array.Resize(ref buffer, n);
            msg.MessageBytes = buffer;
            return ReadWriteResult.OK;
        }

        /// <summary>Sends one message; Disconnected when no reader has the queue open.</summary>
        public ReadWriteResult Send(Message msg)
        {
            try
            {
                socket.SendTo(msg.MessageBytes, new UnixDomainSocketEndPoint(path));
                return ReadWriteResult.OK;
            }
            catch (SocketException)
            {
                return ReadWriteResult.Disconnected;
            }
        }

        public void Close()
        {
            socket.Close();
            if (readAccess)
                File.Delete(path);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
