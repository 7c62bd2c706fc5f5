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

        /// <summary>The values the task hands back to its caller besides the text (e.g. the attributes of a message read).</summary>
        public System.Collections.Generic.Dictionary<string, object> Arguments { get; set; }
    }
}
