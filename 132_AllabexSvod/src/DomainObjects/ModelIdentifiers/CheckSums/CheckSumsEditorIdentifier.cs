using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The editor of the control-sum rule <see cref="RuleLink"/> (a new rule: a fake link) of the form <see cref="FormLink"/>, at the place <see cref="Order"/> of its group.
    /// </summary>
    public class CheckSumsEditorIdentifier : IOutcomeIdentifier
    {
        public int RuleLink { get; set; }

        public string RuleName { get; set; }

        public int? FormLink { get; set; }

        public string FormName { get; set; }

        public string Order { get; set; }

        /// <summary>The rule the new rule is copied from (null: none).</summary>
        public int? CopyLink { get; set; }

        /// <summary>The groups the new rule goes into.</summary>
        public System.Collections.Generic.List<int> GroupLinks { get; set; }
    }
}
