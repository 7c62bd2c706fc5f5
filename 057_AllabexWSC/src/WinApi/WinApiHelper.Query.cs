using System;
using System.Runtime.InteropServices;
using static Allabex.WSC.WinApi.WinSvc;

namespace Allabex.WSC.WinApi;

public static partial class WinApiHelper
{
    /// <summary>
    /// Queries SERVICE_STATUS_PROCESS of the service and converts it; the native buffer is freed after
    /// the conversion.
    /// </summary>
    static T QueryServiceStatusEx<T>(SafeHandle hService, Func<SERVICE_STATUS_PROCESS, T> converter)
    {
        var lpBuffer = IntPtr.Zero;
        try
        {
            var serviceStatusProcess = QueryServiceStatusEx(hService, out lpBuffer);
            return converter(serviceStatusProcess);
        }
        finally
        {
            if (lpBuffer != IntPtr.Zero)
                Marshal.FreeHGlobal(lpBuffer);
        }
    }
}
