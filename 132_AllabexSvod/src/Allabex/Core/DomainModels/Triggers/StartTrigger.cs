using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// A trigger that fires once, when the application starts.
    /// </summary>
    /// <remarks>
    /// Written here beside the Svod jobs it starts: the triggers are those of the task scheduler
    /// service (Allabex.TaskSchedulerService.Common), which builds on Allabex.Core.
    /// </remarks>
    public class StartTrigger : ITrigger
    {
        public string Description => "При запуске приложения";
    }
}
