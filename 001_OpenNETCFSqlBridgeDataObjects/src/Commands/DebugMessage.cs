/*
 * Exposes the Windows CE kernel debug print routine from coredll to managed code.
 */
using System.Runtime.InteropServices;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    static class DebugMessage
    {
        [DllImport("coredll", EntryPoint = "NKDbgPrintfW")]
	    public extern static int DebugMsg(string msg);
    }
}
