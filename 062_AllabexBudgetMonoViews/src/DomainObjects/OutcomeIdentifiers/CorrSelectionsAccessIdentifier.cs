using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The users' access to a correspondent selection: its number and name, and the suffix of its
    /// access columns (SEL_MASK_&lt;suffix&gt;, INS_MASK_&lt;suffix&gt;, upper case).
    /// </summary>
    [Serializable]
    public class CorrSelectionsAccessIdentifier : IOutcomeIdentifier
    {
        public int Num { get; set; }

        public string Name { get; set; }

        public string AccSuffix { get; set; }
    }
}
