using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers
{
    /// <summary>
    /// What a list screen of any reference book is opened for: its caption (shown while it loads).
    /// </summary>
    public class AnyListIdentifier : IOutcomeIdentifier
    {
        public string Caption { get; set; }
    }
}
