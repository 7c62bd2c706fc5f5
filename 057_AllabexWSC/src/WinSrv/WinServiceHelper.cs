/*
 * Starts, stops and restarts a named Windows service through ServiceControllerExt, logging each
 * step. Starting repeats whole attempts, each with a new controller, until the service reports
 * Running or the attempts window closes. Stopping reads the service's process id first and, if the
 * service has not stopped, waits for that process to exit. Restart is one stop followed by the
 * retrying start.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using Allabex.WSC.WinApi;
using Serilog;

namespace Allabex.WSC.WinSrv;

public static class WinServiceHelper
{
    public static bool StartService(
        string serviceName,
        TimeSpan nextStatusTimeout,
        TimeSpan attemptsTimeout,
        TimeSpan sleepTimeout)
    {
        var i = 1;
        var startTime = DateTime.UtcNow;

        while (true)
        {
            Log.Information($"Trying starting service \"{serviceName}\", {i} attempt");

            // The window is checked before each attempt, so with a non-negative window the first
            // attempt always runs. For example, with --at 10 and --st 1, attempts repeat about
            // once a minute plus the time each attempt takes, until ten minutes have passed.
            if (DateTime.UtcNow - startTime > attemptsTimeout)
                return false;

            // Exceptions from an attempt are not caught here and end the retry loop.
            var actionStatus = StartService(serviceName, nextStatusTimeout,
                out var status);

            // Both checks are needed, because SteadyStatus only means the wait finished and the
            // service may have settled in Stopped.
            if (actionStatus.In(ServiceActionStatus.AlreadyRunning, ServiceActionStatus.SteadyStatus)
                && status == ServiceControllerStatus.Running)
                return true;

            i++;
            Thread.Sleep(sleepTimeout);
        }
    }

    /// <summary>
    /// Запуск сервиса.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static ServiceActionStatus StartService(string serviceName, TimeSpan nextStatusTimeout,
        out ServiceControllerStatus status)
    {
        if (string.IsNullOrWhiteSpace(serviceName))
            throw new ArgumentNullException(nameof(serviceName));

        Log.Information($"Start service \"{serviceName}\" ...");

        // Each call makes a new controller and disposes it on return, so every attempt reads fresh
        // state.
        using var controller = new ServiceControllerExt(serviceName);
        var actionStatus = controller.Start2(nextStatusTimeout);

        Log.Information($"Start status: {actionStatus}, Service status: {controller.Status}");

        // This is the status cached at the last refresh inside Start2.
        status = controller.Status;
        return actionStatus;
    }

    /// <summary>
    /// Остановка сервиса.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static ServiceActionStatus StopService(
        string serviceName,
        TimeSpan nextStatusTimeout,
        int processExitTimeoutMilliseconds)
    {
        if (string.IsNullOrWhiteSpace(serviceName))
            throw new ArgumentNullException(nameof(serviceName));

        Log.Information($"Stop service \"{serviceName}\" ...");

        using var controller = new ServiceControllerExt(serviceName);

        // Read before the stop, while the service still has a hosting process, so the wait below
        // targets that process. Getting the id opens the service handle and throws Win32Exception
        // if the status query fails.
        var processId = GetServiceProcessId(controller);
        Log.Information($"ServiceProcessId: {processId}");

        var actionStatus = controller.Stop2(nextStatusTimeout);

        Log.Information($"Stop status: {actionStatus}, Service status: {controller.Status}");

        // Running or StopPending here means the stop did not complete within the wait, so the
        // process gets up to processExitTimeoutMilliseconds to end; a Stopped service skips the
        // wait.
        if (controller.Status is ServiceControllerStatus.Running or ServiceControllerStatus.StopPending)
        {
            ProcessHelper.WaitForExit(processId, processExitTimeoutMilliseconds);
        }

        return actionStatus;
    }

    /// <summary>
    /// Перезапуск сервиса.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static void RestartService(
        string serviceName,
        TimeSpan nextStatusTimeout,
        int processExitTimeoutMilliseconds,
        TimeSpan attemptTimeout,
        TimeSpan sleepTimeout)
    {
        if (string.IsNullOrWhiteSpace(serviceName))
            throw new ArgumentNullException(nameof(serviceName));

        // The stop outcome is not checked, so the start runs even when the stop timed out.
        StopService(serviceName, nextStatusTimeout, processExitTimeoutMilliseconds);
        StartService(serviceName, nextStatusTimeout, attemptTimeout, sleepTimeout);
    }

    /// <summary>
    /// Получить идентификатор процесса.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public static int GetServiceProcessId(ServiceController controller)
    {
        if (controller == null)
            throw new ArgumentNullException(nameof(controller));

        // ServiceHandle opens a native handle to the service through the controller.
        return WinApiHelper.GetServiceProcessId(controller.ServiceHandle);
    }
}
