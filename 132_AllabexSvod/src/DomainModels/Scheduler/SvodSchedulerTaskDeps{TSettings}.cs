using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;

namespace Allabex.Svod.DomainModels.Scheduler
{
    /// <summary>
    /// What the task scheduler hands to a scheduled job of the consolidation application.
    /// </summary>
    public record SvodSchedulerTaskDeps<TSettings>(TSettings TaskSettings, object Item, DataSource DataSource, TaskState TaskState)
        : SchedulerTaskDeps<TSettings>(TaskSettings, Item, DataSource, TaskState)
        where TSettings : class
    {
        /// <summary>Gives the user the job runs for.</summary>
        public Allabex.Svod.Utils.ISvodUserAccessor SvodUserAccessor { get; init; }
    }
}
