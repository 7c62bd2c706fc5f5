/*
 * Result of a worker wait: whether it finished in time, and how long it took.
 */
namespace Allabex.SMEV.Service2.SmevWorkers;

public class WaitInfo
{
    public bool Waited { get; set; }
    public TimeSpan WaitTime { get; set; }
}
