namespace Allabex.Core.DomainControllers.Tasks.Triggers
{
    /// <summary>
    /// The trigger that starts a task of the task scheduler on a schedule, as the tasks marked with
    /// the method attribute of the scheduler name it.
    /// </summary>
    public class ScheduledTrigger : Allabex.Core.DomainModels.Triggers.ScheduledTrigger
    {
    }
}
