using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The replacement of text in the rules of the control-sum group <see cref="GroupLink"/>.
    /// </summary>
    public class CheckSumsReplaceIdentifier : IOutcomeIdentifier
    {
        public int GroupLink { get; set; }
    }
}
