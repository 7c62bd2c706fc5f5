using Allabex.TaskSchedulerService.Common.Tasks;
using Allabex.Utilities.Serialization;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// A trigger that fires on a schedule (<see cref="ScheduledTriggerSettings"/>).
    /// </summary>
    public class ScheduledTrigger : ITrigger
    {
        /// <summary>The settings (<see cref="ScheduledTriggerSettings"/>) in their serializable wrapping.</summary>
        public SerializableObject SerializableSettings { get; set; } = new SerializableObject(new ScheduledTriggerSettings());

        public string Description => (SerializableSettings?.EnclosedObject as ScheduledTriggerSettings)?.Description;
    }
}
