namespace Allabex.Core.Tasks.Triggers
{
    /// <summary>
    /// The trigger that starts a task of the application every <c>Settings.Interval</c> seconds, as
    /// the tasks of its menus name it; <see cref="RemoteConnection"/>: the task works over the
    /// connection to the server.
    /// </summary>
    public class IntervalTrigger : Allabex.Core.DomainModels.Triggers.IntervalTrigger
    {
        public IntervalTrigger()
        {
        }

        public IntervalTrigger(int interval)
        {
            Settings.Interval = interval;
        }

        public IntervalTrigger(bool remoteConnection)
        {
            RemoteConnection = remoteConnection;
        }

        public bool RemoteConnection { get; set; }
    }
}
