using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// What the screen of the reporting deadlines is opened for: the mode its data is read in.
    /// </summary>
    public class ReportDeadlinesIdentifier : IOutcomeIdentifier
    {
        public string Mode { get; set; }
    }
}
