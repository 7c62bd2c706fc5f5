using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Options
{
    /// <summary>
    /// The settings of one user.
    /// </summary>
    public class SvodOptionsIdentifier : IOutcomeIdentifier
    {
        public int UserLink { get; set; }
    }
}
