using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// What the task scheduler hands to a task it runs: the task's settings, its node in the task
    /// tree, the data source of the settings and the state to report the result in.
    /// </summary>
    public record SchedulerTaskDeps<TSettings>(TSettings TaskSettings, object Item, DataSource DataSource, TaskState TaskState)
        where TSettings : class;
}
