/*
 * Outcome codes returned by ServiceControllerExt.Start2 and Stop2.
 */
namespace Allabex.WSC.WinSrv;

public enum ServiceActionStatus
{
    WaitSteadyStatusTimeout,
    AlreadyRunning,
    AlreadyStopped,
    IncorrectStatus,
    SteadyStatus
}
