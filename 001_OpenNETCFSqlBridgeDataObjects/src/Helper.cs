/*
 * Makes the Windows CE kernel debug print routine callable from this namespace, declared as
 * returning int.
 */
using System.Runtime.InteropServices;
using OpenNETCF.SqlBridge.DataObjects.Commands;

namespace OpenNETCF.SqlBridge.DataObjects
{
    static class Helper
    {
        [DllImport("coredll", EntryPoint = "NKDbgPrintfW")]
        public extern static int DebugMsg(string msg);

    }
}
