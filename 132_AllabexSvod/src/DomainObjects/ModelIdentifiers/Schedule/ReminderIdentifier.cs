using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// A reminder: its link.
    /// </summary>
    public class ReminderIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }
    }
}
