// Part of the OpenNETCF stand-ins: the folder that holds the named queues and views that Windows CE
// kept in the kernel. The setting OPENNETCF_IPC_DIR names it; two processes that share it share
// the queues and views.
using System;
using System.IO;

namespace OpenNETCF
{
    public static class IpcFolder
    {
        public static string PathOf(string name, string extension)
        {
            string dir = Environment.GetEnvironmentVariable("OPENNETCF_IPC_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Path.GetTempPath(), "opennetcf");
            Directory.CreateDirectory(dir);
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return Path.Combine(dir, name + extension);
        }
    }
}
