using System;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// An entry of the task scheduler's event log as the desktop client shows it: when, which task,
    /// what happened and how it ended.
    /// </summary>
    [Serializable]
    public class TaskSchedulerEventObject
    {
        public DateTime Date { get; set; }

        public string TaskName { get; set; }

        public TaskAction Action { get; set; }

        public TaskResultType ResultType { get; set; }

        /// <summary>Text of the result (an error's message), shown after the result.</summary>
        public string ResultText { get; set; }
    }
}
