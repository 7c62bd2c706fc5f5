using System.ServiceProcess;

namespace Allabex.WSC.WinSrv;

public static class ServiceControllerStatusExt
{
    /// <summary>
    /// Running, Stopped or Paused: a state the service stays in until told otherwise.
    /// </summary>
    public static bool IsSteadyStatus(this ServiceControllerStatus status)
    {
        return status.In(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped,
            ServiceControllerStatus.Paused);
    }

    /// <summary>
    /// A state of passing to another one: start, stop, continue or pause pending.
    /// </summary>
    public static bool IsPendingStatus(this ServiceControllerStatus status)
    {
        return status.In(ServiceControllerStatus.StartPending, ServiceControllerStatus.StopPending,
            ServiceControllerStatus.ContinuePending, ServiceControllerStatus.PausePending);
    }
}
