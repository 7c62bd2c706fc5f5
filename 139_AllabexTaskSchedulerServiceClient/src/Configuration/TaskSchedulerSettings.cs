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

        /// <summary>The assembly files of the tasks the service runs, for the application's list of task types (<see cref="Core.DomainModels.TaskScheduler.SchedulerTaskTypesProvider"/>).</summary>
        public string[] TaskAssemblies { get; set; }
    }
}
