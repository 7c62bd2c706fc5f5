/*
 * Extends ServiceController with start and stop operations that first wait out any pending state,
 * skip the command when the service is already in the target state, and then wait for the result.
 * Waiting polls the service every 100 ms and refreshes the cached status, and the timeout applies
 * to each status change rather than to the whole wait. A timeout is reported as
 * WaitSteadyStatusTimeout rather than thrown.
 */
using System;
using System.ServiceProcess;
using System.Threading;

namespace Allabex.WSC.WinSrv;

public class ServiceControllerExt : ServiceController
{
    public ServiceControllerExt(string name) : base(name)
    {
    }

    public ServiceControllerExt(string name, string machineName) : base(name, machineName)
    {
    }

    public ServiceActionStatus Stop2(TimeSpan nextStatusTimeout)
    {
        var waitSteadyStatus = WaitSteadyStatus(nextStatusTimeout);
        if (!waitSteadyStatus)
            return ServiceActionStatus.WaitSteadyStatusTimeout;

        // Status here is the value from the last Refresh inside WaitSteadyStatus.
        if (Status == ServiceControllerStatus.Stopped)
            return ServiceActionStatus.AlreadyStopped;

        Stop();

        waitSteadyStatus = WaitSteadyStatus(nextStatusTimeout);
        return waitSteadyStatus
            ? ServiceActionStatus.SteadyStatus
            : ServiceActionStatus.WaitSteadyStatusTimeout;
    }

    public ServiceActionStatus Start2(TimeSpan nextStatusTimeout)
    {
        var waitSteadyStatus = WaitSteadyStatus(nextStatusTimeout);
        if (!waitSteadyStatus)
            return ServiceActionStatus.WaitSteadyStatusTimeout;

        // Running counts as done; Stopped and Paused go on to Run.
        if (Status == ServiceControllerStatus.Running)
            return ServiceActionStatus.AlreadyRunning;

        var result = Run();
        if (!result)
            return ServiceActionStatus.IncorrectStatus;

        waitSteadyStatus = WaitSteadyStatus(nextStatusTimeout);
        return waitSteadyStatus
            ? ServiceActionStatus.SteadyStatus
            : ServiceActionStatus.WaitSteadyStatusTimeout;
    }

    /// <summary>
    /// Starts a Stopped service and resumes a Paused one; any other state gives false, which Start2
    /// reports as IncorrectStatus.
    /// </summary>
    bool Run()
    {
        switch (Status)
        {
            case ServiceControllerStatus.Stopped:
                Start();
                return true;

            case ServiceControllerStatus.Paused:
                Continue();
                return true;
        }

        return false;
    }

    /// <summary>
    /// Each pending step gets its own nextStatusTimeout, so two pending states in a row can take up
    /// to twice the timeout. A status that counts as neither steady nor pending returns true
    /// without waiting.
    /// </summary>
    public bool WaitSteadyStatus(TimeSpan nextStatusTimeout)
    {
        Refresh();

        if (IsSteadyStatus)
            return true;

        while (IsPendingStatus)
        {
            var nextStatus = WaitNextStatus(nextStatusTimeout);
            if (!nextStatus)
                return false;

            Refresh();
        }

        return true;
    }

    /// <summary>
    /// Compares against the status seen on entry and returns as soon as it changes; for example, a
    /// 30-second timeout allows about 300 polls.
    /// </summary>
    public bool WaitNextStatus(TimeSpan nextStatusTimeout)
    {
        Refresh();

        var status = Status;
        var startTime = DateTime.UtcNow;

        while (Status == status)
        {
            if (DateTime.UtcNow - startTime > nextStatusTimeout)
                return false;

            Thread.Sleep(100);
            // Refresh is required because Status keeps the value read at the last refresh.
            Refresh();
        }

        return true;
    }

    public bool IsSteadyStatus => Status.IsSteadyStatus();

    public bool IsPendingStatus => Status.IsPendingStatus();
}
