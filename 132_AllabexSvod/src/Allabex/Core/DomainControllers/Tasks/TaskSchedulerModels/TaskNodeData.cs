namespace Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels
{
    /// <summary>
    /// A task's node in the task tree of the task scheduler (its code, name, triggers, last run),
    /// as the tasks marked with the method attribute of the scheduler are given it.
    /// </summary>
    public class TaskNodeData : Allabex.TaskSchedulerService.Common.Tasks.TaskNodeData
    {
    }
}
