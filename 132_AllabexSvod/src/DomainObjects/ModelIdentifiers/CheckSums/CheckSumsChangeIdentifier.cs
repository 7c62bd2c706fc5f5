using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The mass change of the control-sum rules <see cref="RuleLinks"/>.
    /// </summary>
    public class CheckSumsChangeIdentifier : IOutcomeIdentifier
    {
        public List<int> RuleLinks { get; set; }
    }
}
