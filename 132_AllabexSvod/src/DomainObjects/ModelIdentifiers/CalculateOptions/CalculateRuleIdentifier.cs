using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CalculateOptions
{
    /// <summary>
    /// A calculation rule of the rule group <see cref="LinkCalcGroup"/>; a new rule copies the rule
    /// <see cref="CopyLink"/> (0: none).
    /// </summary>
    public class CalculateRuleIdentifier : IOutcomeIdentifier
    {
        public int LinkCalcGroup { get; set; }

        public int CopyLink { get; set; }
    }
}
