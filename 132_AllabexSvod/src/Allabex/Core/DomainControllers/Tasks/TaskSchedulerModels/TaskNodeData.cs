namespace Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels
{
    /// <summary>
    /// A task's node in the task tree of the task scheduler (its code, name, triggers, last run),
    /// as the tasks marked with the method attribute of the scheduler are given it.
    /// </summary>
    public class TaskNodeData : Allabex.TaskSchedulerService.Common.Tasks.TaskNodeData
    {
        public TaskNodeData()
        {
        }

        /// <summary>The node of the task <paramref name="taskId"/> under <paramref name="name"/>, started by <paramref name="triggers"/>.</summary>
        public TaskNodeData(string taskId, string name, string description,
            System.Collections.Generic.List<Allabex.TaskSchedulerService.Common.Tasks.ITrigger> triggers,
            System.Collections.Generic.List<Allabex.TaskSchedulerService.Common.Tasks.ITrigger> triggerFilter)
            : base(taskId, name, description, triggers, triggerFilter)
        {
        }
    }
}
