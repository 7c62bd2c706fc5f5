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
            SvodUserAccessor = deps.SvodUserAccessor;
        }

        /// <summary>Gives the user the job runs for.</summary>
        protected Allabex.Svod.Utils.ISvodUserAccessor SvodUserAccessor { get; }

        public override Task RunAsync(CancellationToken cancellationToken)
        {
            return ExecuteTaskAsync(cancellationToken);
        }

        /// <summary>The work of the job.</summary>
        public abstract Task ExecuteTaskAsync(CancellationToken cancellationToken);
    }
}
