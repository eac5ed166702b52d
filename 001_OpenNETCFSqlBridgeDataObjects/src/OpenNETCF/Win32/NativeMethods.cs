/*
 * Imports the Windows CE conversions between a 64-bit FILETIME and a 16-byte SYSTEMTIME buffer; a
 * zero return means failure, with details from Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace OpenNETCF.Win32
{
    static class NativeMethods
    {
   
        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern int FileTimeToSystemTime(ref Int64 lpFileTime, byte[] lpSystemTime);

        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern int SystemTimeToFileTime(byte[] lpSystemTime, ref Int64 lpFileTime);

    }
}
