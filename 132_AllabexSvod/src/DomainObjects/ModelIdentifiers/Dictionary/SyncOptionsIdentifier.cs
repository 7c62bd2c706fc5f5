using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// What the synchronisation settings dialog is opened for: the object (a reference book by its link and
    /// the kind of object), whether the synchronisation starts when the settings are saved and whether the
    /// settings are shown.
    /// </summary>
    public class SyncOptionsIdentifier : IOutcomeIdentifier
    {
        public int ObjectLink { get; set; }

        /// <summary>Kind of the object synchronised (0: a reference book).</summary>
        public int ObjectType { get; set; }

        /// <summary>The synchronisation starts once the settings are saved.</summary>
        public bool ExecuteOnClose { get; set; }

        public bool ShowSettings { get; set; }
    }
}
