/*
 * Binds the Windows CE kernel debug print routine, returning its int result.
 */
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    static class DebugMessageHere
    {
        [DllImport("coredll", EntryPoint = "NKDbgPrintfW")]
	    public extern static int DebugMsg(string msg);
    }
}
