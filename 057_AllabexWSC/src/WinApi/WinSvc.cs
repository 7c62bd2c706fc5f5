/*
 * Holds the Win32 constants and the status structure layout used with QueryServiceStatusEx.
 */
using System.Runtime.InteropServices;

namespace Allabex.WSC.WinApi;

public static class WinSvc
{
    /// <summary>
    /// The error code that GetLastWin32Error returns when the supplied buffer is too small.
    /// </summary>
    public const int ERROR_INSUFFICIENT_BUFFER = 122;
    /// <summary>
    /// The info level passed to QueryServiceStatusEx to request this structure.
    /// </summary>
    public const int SC_STATUS_PROCESS_INFO = 0;

    /// <summary>
    /// Nine 32-bit unsigned fields, 36 bytes in all, laid out in the order Marshal.PtrToStructure
    /// reads them from the native buffer. Because this is a class, PtrToStructure creates a new
    /// instance.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class SERVICE_STATUS_PROCESS
    {
        [MarshalAs(UnmanagedType.U4)] public uint dwServiceType;
        [MarshalAs(UnmanagedType.U4)] public uint dwCurrentState;
        [MarshalAs(UnmanagedType.U4)] public uint dwControlsAccepted;
        [MarshalAs(UnmanagedType.U4)] public uint dwWin32ExitCode;
        [MarshalAs(UnmanagedType.U4)] public uint dwServiceSpecificExitCode;
        [MarshalAs(UnmanagedType.U4)] public uint dwCheckPoint;
        [MarshalAs(UnmanagedType.U4)] public uint dwWaitHint;
        [MarshalAs(UnmanagedType.U4)] public uint dwProcessId;
        [MarshalAs(UnmanagedType.U4)] public uint dwServiceFlags;
    }
}
