// Stand-in for OpenNETCF.IO.MemoryMappedFile, Windows CE's named shared-memory view: a plain file
// in the IPC folder, so that another process opening the same name reads and writes the same bytes.
// Each handle starts at offset 0; Read and Write go on from where the last one ended.
using System;
using System.IO;

namespace OpenNETCF.IO
{
    public class MemoryMappedFile : IDisposable
    {
        readonly FileStream stream;

        MemoryMappedFile(string name)
        {
            Name = name;
            // Unbuffered (buffer size 1): a write reaches the file at once, as it reaches shared
            // memory, so the other process sees the records without a Flush.
            stream = new FileStream(OpenNETCF.IpcFolder.PathOf(name, ".view"), FileMode.OpenOrCreate,
                FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete, 1);
        }

        public string Name { get; private set; }

        /// <summary>Opens the view of this name, creating it empty if it does not exist.</summary>
        public static MemoryMappedFile CreateInMemoryMap(string name)
        {
            return new MemoryMappedFile(name);
        }

        public long Position
        {
            get { return stream.Position; }
            set { stream.Position = value; }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }

        /// <summary>Reads count bytes; past the end of what was written the bytes read are 0.</summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int n = stream.Read(buffer, offset + total, count - total);
                if (n == 0)
                    break;
                total += n;
            }
            Array.Clear(buffer, offset + total, count - total);
            stream.Seek(count - total, SeekOrigin.Current);
            return count;
        }

        public void Flush()
        {
            stream.Flush();
        }

        public void Close()
        {
            stream.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
