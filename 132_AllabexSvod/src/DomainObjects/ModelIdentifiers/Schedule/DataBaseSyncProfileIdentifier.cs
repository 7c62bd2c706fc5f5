using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// The profile of the synchronisation of the databases opened in its editor: its link.
    /// </summary>
    public class DataBaseSyncProfileIdentifier : IOutcomeIdentifier
    {
        public int SyncProfileLink { get; set; }
    }
}
