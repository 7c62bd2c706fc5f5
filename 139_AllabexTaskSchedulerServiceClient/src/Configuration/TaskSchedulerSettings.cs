namespace Allabex.TaskSchedulerService.Client.Configuration
{
    /// <summary>
    /// Settings of the task scheduler service (section "TaskScheduler").
    /// </summary>
    public class TaskSchedulerSettings
    {
        public const string NAME = "TaskScheduler";

        /// <summary>Address of the service.</summary>
        public string Url { get; set; }
    }
}
