/*
 * Settings for reaching the tracker: an on/off switch, an address, a timeout and polling period,
 * nested authorization settings, and the transport, which starts as None.
 */
namespace Allabex.TaskTracker.Common.Configuration;

public sealed class TaskTrackerSettings
{
    public const string NAME = "TaskTracker";

    public bool Enabled { get; set; }
    public string? Url { get; set; } = null!;
    public int Timeout { get; set; }
    public int TrackerPollingPeriod { get; set; }

    public AuthorizationSettings? Authorization { get; set; } = null!;

    public CommunicationType CommunicationType { get; set; } = CommunicationType.None;
}
