using System;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// An entry of the scheduler's event log.
    /// </summary>
    public class TaskSchedulerEventObject
    {
        public DateTime Date { get; set; }

        /// <summary>Link of the task the entry is about.</summary>
        public int TaskLink { get; set; }

        public string TaskName { get; set; }

        public TaskAction Action { get; set; }

        public string ResultText { get; set; }
    }
}
