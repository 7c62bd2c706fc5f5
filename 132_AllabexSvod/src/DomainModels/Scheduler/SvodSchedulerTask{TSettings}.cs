using Allabex.Core.DomainModels.TaskScheduler;

namespace Allabex.Svod.DomainModels.Scheduler
{
    /// <summary>
    /// A scheduled job of the consolidation application: a run executes the job's work
    /// (<see cref="ExecuteTaskAsync"/>).
    /// </summary>
    public abstract class SvodSchedulerTask<TSettings> : SchedulerTask<TSettings>
        where TSettings : class
    {
        protected SvodSchedulerTask(SvodSchedulerTaskDeps<TSettings> deps)
            : base(deps)
        {
        }

        public override Task RunAsync(CancellationToken cancellationToken)
        {
            return ExecuteTaskAsync(cancellationToken);
        }

        /// <summary>The work of the job.</summary>
        public abstract Task ExecuteTaskAsync(CancellationToken cancellationToken);
    }
}
