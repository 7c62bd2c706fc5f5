using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// A task the task scheduler runs (a class marked with <see cref="TaskSchedulerAttribute"/>):
    /// its settings, its node in the task tree, the data source it works on and the state it
    /// reports its result in.
    /// </summary>
    /// <remarks>
    /// Written here rather than in Allabex.Core: its state carries the result type of the task
    /// scheduler service (Allabex.TaskSchedulerService.Common), which itself builds on Allabex.Core.
    /// </remarks>
    public abstract class SchedulerTask<TSettings>
        where TSettings : class
    {
        protected SchedulerTask(SchedulerTaskDeps<TSettings> deps)
        {
            TaskSettings = deps.TaskSettings;
            Item = deps.Item;
            DataSource = deps.DataSource;
            TaskState = deps.TaskState ?? new TaskState();
        }

        /// <summary>The settings of the task.</summary>
        public TSettings TaskSettings { get; }

        /// <summary>The node of the task in the task tree (a NodeData).</summary>
        public object Item { get; }

        public DataSource DataSource { get; }

        /// <summary>The result of the run: its text and type.</summary>
        public TaskState TaskState { get; }

        /// <summary>Runs the task.</summary>
        public abstract Task RunAsync(CancellationToken cancellationToken);
    }
}
