using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The editor of the control-sum rule <see cref="RuleLink"/> of the group <see cref="GroupLink"/>; with <see cref="IsCopyLink"/> the rule is a copy of it.
    /// </summary>
    public class CheckSumsEditor2Identifier : IOutcomeIdentifier
    {
        public int RuleLink { get; set; }

        public int GroupLink { get; set; }

        public bool IsCopyLink { get; set; }
    }
}
