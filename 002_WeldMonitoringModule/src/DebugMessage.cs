/*
 * Lets managed code write text to the native kernel debug output.
 */
using System.Runtime.InteropServices;

namespace WeldMonitoringModule
{
    internal static class DebugMessage
    {
        /// <summary>
        /// Message is passed as NKDbgPrintfW's format string.
        /// </summary>
        [DllImport("coredll", EntryPoint = "NKDbgPrintfW")]
        public static extern int DebugMsg(string msg);
    }
}
