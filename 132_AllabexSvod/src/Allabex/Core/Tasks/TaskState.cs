namespace Allabex.Core.Tasks
{
    /// <summary>
    /// The result of a run of a task the task scheduler starts through its method (marked with
    /// <see cref="TaskSchedulerAttribute"/>): its text and type.
    /// </summary>
    public class TaskState
    {
        public string ResultText { get; set; }

        public TaskResultType ResultType { get; set; }
    }
}
