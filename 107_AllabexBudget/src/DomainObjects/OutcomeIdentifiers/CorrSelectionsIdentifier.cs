using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The correspondent selections: of correspondents, or of their accounts.
    /// </summary>
    [Serializable]
    public class CorrSelectionsIdentifier : IOutcomeIdentifier
    {
        public bool IsAccounts { get; set; }
    }
}
