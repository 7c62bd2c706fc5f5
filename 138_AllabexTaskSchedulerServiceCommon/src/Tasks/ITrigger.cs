namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// What starts a task of the scheduler (a schedule, the end of other tasks, ...).
    /// </summary>
    public interface ITrigger
    {
        /// <summary>Text telling the user when the trigger fires.</summary>
        string Description { get; }
    }
}
