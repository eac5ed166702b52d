/*
 * Imports the Windows CE kernel debug print routine with a void signature, so callers receive no
 * result.
 */
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    static class NativeMethods
    {
        const string DefaultLibrary = "coredll.dll";

        [DllImport(DefaultLibrary, EntryPoint = "NKDbgPrintfW")]
        public extern static void DebugMsg(string message);
    }
}
