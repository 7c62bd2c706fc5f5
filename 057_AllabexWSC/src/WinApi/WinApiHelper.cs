/*
 * Reads a service's process id from its handle through QueryServiceStatusEx. The status query uses
 * two calls: the first, with no buffer, only reports the needed size, and the second fills an
 * unmanaged buffer of that size with a SERVICE_STATUS_PROCESS that is then copied into a managed
 * object. Handles that are null, closed or invalid are rejected with ArgumentNullException before
 * any native call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using static Allabex.WSC.WinApi.WinSvc;

namespace Allabex.WSC.WinApi;

public static partial class WinApiHelper
{
    public static int GetServiceProcessId(SafeHandle hService)
    {
        if (IsInvalidHandle(hService))
            throw new ArgumentNullException(nameof(hService));

        // Passes the private selector below, which reads dwProcessId and casts it to int.
        var processId = QueryServiceStatusEx(hService, GetServiceProcessId);
        return processId;
    }

    static int GetServiceProcessId(SERVICE_STATUS_PROCESS serviceStatusProcess)
    {
        return (int) serviceStatusProcess.dwProcessId;
    }

    static SERVICE_STATUS_PROCESS QueryServiceStatusEx(SafeHandle hService, out IntPtr lpBuffer)
    {
        if (IsInvalidHandle(hService))
            throw new ArgumentNullException(nameof(hService));

        lpBuffer = IntPtr.Zero;

        // With a size of zero the call fails and writes the required byte count to cbBufSize;
        // ERROR_INSUFFICIENT_BUFFER is the expected error code.
        Advapi32.QueryServiceStatusEx(hService, SC_STATUS_PROCESS_INFO, lpBuffer,
            0, out var cbBufSize);

        var errorCode = Marshal.GetLastWin32Error();

        if (errorCode == ERROR_INSUFFICIENT_BUFFER)
        {
            // The caller frees this buffer (QueryServiceStatusEx<T>).
            lpBuffer = Marshal.AllocHGlobal((int) cbBufSize);
            // The buffer is already assigned to the out parameter at this point, so the caller
            // receives it even when this call fails and the method throws.
            var success = Advapi32.QueryServiceStatusEx(hService, SC_STATUS_PROCESS_INFO, lpBuffer, cbBufSize,
                out cbBufSize);
            if (!success)
                errorCode = Marshal.GetLastWin32Error();

            if (success)
            {
                var obj = Marshal.PtrToStructure(lpBuffer, typeof(SERVICE_STATUS_PROCESS));
                return (SERVICE_STATUS_PROCESS) obj;
            }
        }

        // Any other error, or a failed second call, throws with the error code of the failing call.
        throw new Win32Exception(errorCode);
    }

    static bool IsInvalidHandle(SafeHandle handle)
    {
        // The property pattern returns true for a null or closed handle, and the second test
        // covers an open handle whose value is invalid.
        return handle is not {IsClosed: false} || handle.IsInvalid;
    }
}
