using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// A trigger that fires again and again at the interval of its settings.
    /// </summary>
    public class IntervalTrigger : ITrigger
    {
        public IntervalTriggerSettings Settings { get; set; } = new IntervalTriggerSettings();

        public string Description => $"Каждые {Settings?.Interval} с";
    }
}
