using System.Diagnostics;
using System.Linq;
using Serilog;

namespace Allabex.WSC.WinSrv;

public static class ProcessHelper
{
    public static void WaitForExit(int processId, int processExitTimeoutMilliseconds)
    {
        // The returned process can be null when no process has this id, and there is
        // then nothing to wait for.
        using var process = GetProcessById(processId);
        if (process == null)
            return;

        Log.Information($"Wait for exit process \"{process.ProcessName}\" (PID: {processId})");
        // The result of the wait is ignored, so a timeout is not reported.
        process.WaitForExit(processExitTimeoutMilliseconds);
    }

    public static Process GetProcessById(int processId)
    {
        var processes = Process.GetProcesses();

        var process = processes.FirstOrDefault(proc => proc.Id == processId);

        // Disposes every other Process object from the snapshot, keeping only the match alive.
        processes.Where(proc => proc != process)
            .Dispose();

        return process;
    }
}
