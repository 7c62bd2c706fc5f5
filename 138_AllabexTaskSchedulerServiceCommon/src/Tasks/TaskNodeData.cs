using System;
using System.Collections.Generic;

namespace Allabex.TaskSchedulerService.Common.Tasks
{
    /// <summary>
    /// A task of the scheduler's task tree: which task runs (its code), with which settings, and how its
    /// runs went.
    /// </summary>
    public class TaskNodeData : NodeData
    {
        public TaskNodeData()
        {
            Enabled = true;
        }

        public TaskNodeData(string taskId, string name, string description, List<ITrigger> triggers, List<ITrigger> triggerFilter)
            : base(name, triggers, triggerFilter)
        {
            TaskID = taskId;
            Description = description;
            Enabled = true;
        }

        /// <summary>Code of the task that runs.</summary>
        public string TaskID { get; set; }

        public string Description { get; set; }

        public DateTime NextTime { get; set; }

        public DateTime LastTime { get; set; }

        public TaskResultType LastResult { get; set; }

        /// <summary>The user may start the task by hand.</summary>
        public bool AllowPerformTask { get; set; }

        public bool Enabled { get; set; }

        public ICustomTaskSettings TaskSettings { get; set; }
    }
}
