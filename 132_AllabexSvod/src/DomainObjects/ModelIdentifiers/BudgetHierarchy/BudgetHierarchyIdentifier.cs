using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy
{
    /// <summary>
    /// The tree of organisations and budgets: the version in force on <see cref="Version"/> (or the
    /// version <see cref="Link"/>), whether the versions are offered, how it is opened (to choose
    /// from: <see cref="OutcomeSchemaID"/> "SELECT", <see cref="OpenMode"/>), what it shows
    /// (<see cref="Mode"/>) and whether the reorganised organisations are shown at first.
    /// </summary>
    public class BudgetHierarchyIdentifier : IOutcomeIdentifier
    {
        /// <summary>Link of the version (LINK_HISTORY); null: the version in force on <see cref="Version"/>.</summary>
        public int? Link { get; set; }

        public DateTime? Version { get; set; }

        public bool ShowVersions { get; set; }

        public string OutcomeSchemaID { get; set; }

        public BaseDictionaryOpenMode OpenMode { get; set; }

        public BudgetHierarchyMode Mode { get; set; }

        public bool ShowReorganizedByDefault { get; set; }
    }
}
