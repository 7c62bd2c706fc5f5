using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// A trigger that fires when the tasks of its settings have run.
    /// </summary>
    public class TaskExecutedTrigger : ITrigger
    {
        public TaskExecutedTriggerSettings Settings { get; set; } = new TaskExecutedTriggerSettings();

        public string Description => "После выполнения задач: " + string.Join(", ", Settings.Tasks.Values);
    }
}
