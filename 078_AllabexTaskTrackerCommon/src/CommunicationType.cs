/*
 * Lists the transports a tracker client can be set to use, each with a fixed numeric value.
 */
namespace Allabex.TaskTracker.Common;

public enum CommunicationType
{
    None = 0,
    Http = 1,
    RmqBroker = 2
}
