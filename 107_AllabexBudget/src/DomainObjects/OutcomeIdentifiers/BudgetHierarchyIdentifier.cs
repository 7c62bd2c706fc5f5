using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The budget hierarchy of a user (by the user's name).
    /// </summary>
    [Serializable]
    public class BudgetHierarchyIdentifier : IOutcomeIdentifier
    {
        public BudgetHierarchyIdentifier(string userName)
        {
            UserName = userName;
        }

        public string UserName { get; private set; }
    }
}
