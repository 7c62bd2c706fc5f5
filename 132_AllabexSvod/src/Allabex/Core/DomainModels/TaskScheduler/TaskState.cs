using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainModels.TaskScheduler
{
    /// <summary>
    /// The result of a run of a scheduled task: its text and type.
    /// </summary>
    public class TaskState
    {
        public string ResultText { get; set; }

        public TaskResultType ResultType { get; set; }
    }
}
