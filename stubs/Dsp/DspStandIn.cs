// Stand-in for the DSP that samples the arc's voltage, current, wire speed and gas flow (or an aux
// sensor) for the Weld Monitoring Module. It writes the samples it is given into the DSP's shared
// view through the MemoryMappedFile stand-in: SCOPE_DATA holds one buffer, a DSP_BUFFER_HEADER
// (num_samples, sample_rate, buffer_count, aux_select, sample_width and three spare ints, 32
// bytes) and num_samples DSP_BUFFER_DATA records (V, I, C, A: ushorts in tenths of V, A, in/min
// and ft3/h or the aux sensor's unit; A is the gas flow when aux_select is 0). The buffer's
// buffer_count then goes into the view DSP_DATA_READY; the module takes the buffer and writes 0
// there, and only then is the next buffer written.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using OpenNETCF.IO;

namespace Dsp
{
    public class DspStandIn : IDisposable
    {
        public const string ScopeView = "SCOPE_DATA";
        public const string ReadyView = "DSP_DATA_READY";
        public const int HeaderSize = 32;
        public const int RecordSize = 8;
        public const int SamplesPerBuffer = 1000;

        readonly MemoryMappedFile scope = MemoryMappedFile.CreateInMemoryMap(ScopeView);
        readonly MemoryMappedFile ready = MemoryMappedFile.CreateInMemoryMap(ReadyView);
        int bufferCount;

        /// <summary>
        /// Writes the samples (each: current A, voltage V, wire speed in/min, gas flow ft3/h or
        /// aux) in buffers of up to SamplesPerBuffer; false when a buffer is not taken within
        /// timeoutMs.
        /// </summary>
        public bool Write(int sampleRate, int auxSelect, IList<float[]> samples, int timeoutMs = 10000)
        {
            for (int start = 0; start < samples.Count; start += SamplesPerBuffer)
            {
                int count = Math.Min(SamplesPerBuffer, samples.Count - start);
                byte[] buffer = new byte[HeaderSize + count * RecordSize];
                int[] header = { count, sampleRate, ++bufferCount, auxSelect, 16, sampleRate, sampleRate, 0 };
                for (int h = 0; h < header.Length; h++)
                    BitConverter.GetBytes(header[h]).CopyTo(buffer, h * 4);
                for (int i = 0; i < count; i++)
                {
                    float[] s = samples[start + i];
                    int at = HeaderSize + i * RecordSize;
                    BitConverter.GetBytes(Raw(s[1])).CopyTo(buffer, at);
                    BitConverter.GetBytes(Raw(s[0])).CopyTo(buffer, at + 2);
                    BitConverter.GetBytes(Raw(s[2])).CopyTo(buffer, at + 4);
                    BitConverter.GetBytes(Raw(s[3])).CopyTo(buffer, at + 6);
                }
                scope.Position = 0;
                scope.Write(buffer, 0, buffer.Length);
                ready.Position = 0;
                ready.Write(BitConverter.GetBytes(bufferCount), 0, 4);
                if (!WaitTaken(timeoutMs))
                    return false;
            }
            return true;
        }

        bool WaitTaken(int timeoutMs)
        {
            byte[] flag = new byte[4];
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                ready.Position = 0;
                ready.Read(flag, 0, 4);
                if (BitConverter.ToInt32(flag, 0) == 0)
                    return true;
                Thread.Sleep(5);
            }
            return false;
        }

        static ushort Raw(float value)
        {
            return (ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(value * 10)));
        }

        public void Dispose()
        {
            scope.Dispose();
            ready.Dispose();
        }
    }
}
