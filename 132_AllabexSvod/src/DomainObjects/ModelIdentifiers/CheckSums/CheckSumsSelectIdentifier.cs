using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The selection of control-sum rules of the form <see cref="LinkForm"/>.
    /// </summary>
    public class CheckSumsSelectIdentifier : IOutcomeIdentifier
    {
        public int LinkForm { get; set; }
    }
}
