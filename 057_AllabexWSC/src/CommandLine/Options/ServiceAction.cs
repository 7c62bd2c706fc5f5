/*
 * Lists the three operations that the wsc verb can perform on a service.
 */
namespace Allabex.WSC.CommandLine.Options;

public enum ServiceAction
{
    Start,
    Stop,
    Restart,
}
