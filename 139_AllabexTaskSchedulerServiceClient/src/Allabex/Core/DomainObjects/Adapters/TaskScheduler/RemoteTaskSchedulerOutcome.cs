namespace Allabex.Core.DomainObjects.Adapters.TaskScheduler
{
    /// <summary>
    /// Answer of the task scheduler service to one call.
    /// </summary>
    public class RemoteTaskSchedulerOutcome
    {
        /// <summary>What the service sent back (its kind depends on the call).</summary>
        public object Result { get; set; }
    }
}
