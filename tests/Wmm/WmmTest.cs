using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using OpenNETCF.WindowsCE.Messaging;
using Xunit;

namespace Tests.Wmm
{
    /// <summary>A frame of the ARClient protocol, as the PC client sends and reads it.</summary>
    public class Frame
    {
        public byte[] Bytes;

        /// <summary>Old-style frames carry their message ID at byte 1; new-style ones at byte 6.</summary>
        public bool NewStyle { get { return Bytes[1] == 0xF0; } }
        public byte Id { get { return NewStyle ? Bytes[6] : Bytes[1]; } }
        public int Length { get { return Bytes[3] | (Bytes[4] << 8); } }

        /// <summary>The data after the message ID (new style) or after the header (old style).</summary>
        public byte[] Data
        {
            get
            {
                int start = NewStyle ? 7 : 5;
                int count = NewStyle ? Length - 2 : Length;
                byte[] d = new byte[count];
                Array.Copy(Bytes, start, d, 0, count);
                return d;
            }
        }

        static byte[] Close(byte[] f)
        {
            int sum = 0;
            for (int i = 1; i < f.Length - 2; i++)
                sum += f[i];
            f[f.Length - 2] = (byte)sum;
            f[f.Length - 1] = 0x55;
            return f;
        }

        /// <summary>0xAA F0 00 len(2) product(0) id data checksum 0x55; len counts product, id and data.</summary>
        public static byte[] New(byte id, params byte[] data)
        {
            byte[] f = new byte[data.Length + 9];
            f[0] = 0xAA;
            f[1] = 0xF0;
            f[3] = (byte)(data.Length + 2);
            f[4] = (byte)((data.Length + 2) >> 8);
            f[6] = id;
            data.CopyTo(f, 7);
            return Close(f);
        }

        /// <summary>0xAA id b2 len(2) data checksum 0x55.</summary>
        public static byte[] Old(byte id, byte b2, params byte[] data)
        {
            byte[] f = new byte[data.Length + 7];
            f[0] = 0xAA;
            f[1] = id;
            f[2] = b2;
            f[3] = (byte)data.Length;
            f[4] = (byte)(data.Length >> 8);
            data.CopyTo(f, 5);
            return Close(f);
        }
    }

    /// <summary>A TCP peer of the module (PC client, PLC gateway or OPC gateway) on loopback.</summary>
    public class Peer : IDisposable
    {
        public readonly TcpClient Client;
        readonly NetworkStream stream;

        public Peer(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    Client = new TcpClient("127.0.0.1", port);
                    break;
                }
                catch (SocketException)
                {
                    if (i == 100)
                        throw;
                    Thread.Sleep(100);
                }
            }
            stream = Client.GetStream();
        }

        public void Send(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Exactly count bytes, or null when they do not come within the timeout.</summary>
        public byte[] Read(int count, int timeoutMs = 5000)
        {
            byte[] b = new byte[count];
            Client.ReceiveTimeout = timeoutMs;
            int got = 0;
            try
            {
                while (got < count)
                {
                    int n = stream.Read(b, got, count - got);
                    if (n == 0)
                        return null;
                    got += n;
                }
            }
            catch (IOException)
            {
                return null;
            }
            return b;
        }

        /// <summary>The next ARClient frame, or null.</summary>
        public Frame ReadFrame(int timeoutMs = 5000)
        {
            byte[] head = Read(5, timeoutMs);
            if (head == null)
                return null;
            Assert.Equal(0xAA, head[0]);
            byte[] rest = Read((head[3] | (head[4] << 8)) + 2, timeoutMs);
            byte[] all = new byte[head.Length + rest.Length];
            head.CopyTo(all, 0);
            rest.CopyTo(all, 5);
            return new Frame { Bytes = all };
        }

        /// <summary>Reads frames until one with this ID comes (new or old style); null on timeout.</summary>
        public Frame WaitFor(byte id, int timeoutMs = 5000, bool newStyle = true)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (DateTime.UtcNow < end)
            {
                Frame f = ReadFrame((int)Math.Max(1, (end - DateTime.UtcNow).TotalMilliseconds));
                if (f == null)
                    return null;
                if (f.Id == id && f.NewStyle == newStyle)
                    return f;
            }
            return null;
        }

        public void Dispose()
        {
            Client.Close();
        }
    }

    /// <summary>
    /// Runs the module from its start as a separate process, with a database and IPC folder of
    /// the test's own, the test reading the power source's queue.
    /// </summary>
    public abstract class WmmTest : IDisposable
    {
        public const int PcPort = 9898, PlcPort = 9897, OpcPort = 9899;
        public const byte AliveRequestId = 4, AliveAnswerId = 0x84;

        protected readonly string Folder;
        protected readonly string DatabaseFile;
        protected readonly P2PMessageQueue PowerSource;
        protected Process Module;
        protected readonly List<string> Output = new List<string>();

        protected WmmTest()
        {
            Folder = Path.Combine(Path.GetTempPath(), "wmm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            DatabaseFile = Path.Combine(Folder, "wmm.sqlite");
            Environment.SetEnvironmentVariable("OPENNETCF_IPC_DIR", Folder);
            PowerSource = new P2PMessageQueue(true, "PowerSource");
        }

        /// <summary>Starts the module; extra settings (e.g. WMM_PANEL_PORT) may be given.</summary>
        protected void StartModule(params string[] settings)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "WeldMonitoringModule.dll"));
            start.Environment["OPENNETCF_IPC_DIR"] = Folder;
            start.Environment["WMM_LISTEN_ADDRESS"] = "127.0.0.1";
            start.Environment["WMM_DATABASE"] = DatabaseFile;
            start.Environment["WMM_POWER_SOURCE_QUEUE"] = "PowerSource";
            for (int i = 0; i + 1 < settings.Length; i += 2)
                start.Environment[settings[i]] = settings[i + 1];
            start.RedirectStandardError = true;
            start.RedirectStandardOutput = true;
            Module = Process.Start(start);
            Module.ErrorDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
            Module.OutputDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
            Module.BeginErrorReadLine();
            Module.BeginOutputReadLine();
        }

        protected void StopModule()
        {
            if (Module != null && !Module.HasExited)
            {
                Module.Kill();
                Module.WaitForExit();
            }
            Module = null;
        }

        /// <summary>Connects as the PC client and answers the alive request, completing the link.</summary>
        protected Peer ConnectPc()
        {
            Peer pc = new Peer(PcPort);
            Assert.NotNull(pc.WaitFor(AliveRequestId));
            pc.Send(Frame.New(AliveAnswerId));
            return pc;
        }

        /// <summary>The next power-source message: its ItAxE ID and data; null on timeout.</summary>
        protected Tuple<ushort, byte[]> NextPowerSourceMessage(int timeoutMs = 5000)
        {
            Message m = new Message();
            if (PowerSource.Receive(m, timeoutMs) != ReadWriteResult.OK)
                return null;
            byte[] data = new byte[m.MessageBytes.Length - 2];
            Array.Copy(m.MessageBytes, 2, data, 0, data.Length);
            return Tuple.Create(BitConverter.ToUInt16(m.MessageBytes, 0), data);
        }

        /// <summary>Reads power-source messages until one with this ID; null on timeout.</summary>
        protected byte[] WaitForPowerSource(int id, int timeoutMs = 5000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (DateTime.UtcNow < end)
            {
                Tuple<ushort, byte[]> m = NextPowerSourceMessage((int)Math.Max(1, (end - DateTime.UtcNow).TotalMilliseconds));
                if (m == null)
                    return null;
                if (m.Item1 == id)
                    return m.Item2;
            }
            return null;
        }

        public void Dispose()
        {
            StopModule();
            PowerSource.Close();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
