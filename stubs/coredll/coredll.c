/* Stand-in for Windows CE's coredll.dll: only NKDbgPrintfW, the kernel debug print that the
   project imports. .NET hands the string over as UTF-8 on Linux; it goes to standard error. */
#include <stdio.h>

int NKDbgPrintfW(const char *text)
{
    if (text == NULL)
        return 0;
    int n = fputs(text, stderr);
    fflush(stderr);
    return n < 0 ? 0 : n;
}
