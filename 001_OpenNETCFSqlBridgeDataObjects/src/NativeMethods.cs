/*
 * Binds the Windows CE kernel debug print routine from coredll.dll with a void signature.
 */
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects
{
    static class NativeMethods
    {
        [DllImport("coredll.dll", EntryPoint = "NKDbgPrintfW")]
        public extern static void DebugMsg(string message);
    }
}
