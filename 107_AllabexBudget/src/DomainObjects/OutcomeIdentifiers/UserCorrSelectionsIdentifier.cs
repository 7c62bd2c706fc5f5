using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The user whose available correspondents and accounts are loaded.
    /// </summary>
    [Serializable]
    public class UserCorrSelectionsIdentifier : IOutcomeIdentifier
    {
        public int UserId { get; set; }

        public string UserName { get; set; }
    }
}
