using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A budget account opened in a document: the account's link, and the code of the document it is
    /// opened from.
    /// </summary>
    [Serializable]
    public class BudgetAccountIdentifier : DocumentEditIdentifier
    {
        public string DocCode { get; set; }
    }
}
