/*
 * Declares the advapi32.dll import that reads a service's extended status, including its process
 * id.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.WSC.WinApi;

public static class Advapi32
{
    public const string ADVAPI32 = "advapi32.dll";

    /// <summary>
    /// SetLastError makes the failure code readable through Marshal.GetLastWin32Error right after
    /// the call.
    /// </summary>
    [DllImport(ADVAPI32, EntryPoint = "QueryServiceStatusEx", SetLastError = true)]
    public static extern bool QueryServiceStatusEx(
        SafeHandle hService,
        int infoLevel,
        IntPtr lpBuffer,
        uint cbBufSize,
        out uint pcbBytesNeeded);
}
