using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// What the screen that shows an html protocol is opened for: the protocol of a conversion (its call <see cref="Guid"/>)
    /// or of the import of a saved form (<see cref="Link"/>).
    /// </summary>
    public class ShowHtmlIdentifier : IOutcomeIdentifier
    {
        /// <summary>The call of the conversion whose protocol is shown.</summary>
        public System.Guid Guid { get; set; }

        /// <summary>The import of a saved form whose protocol is shown.</summary>
        public int Link { get; set; }
    }
}
