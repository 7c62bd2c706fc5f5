using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// What the message queue model is opened for: its mode (e.g. READ for the reading of the report
    /// forms, MSC_CALENDAR for the calendar).
    /// </summary>
    public class MQIdentifier : IOutcomeIdentifier
    {
        public string Mode { get; set; }
    }
}
