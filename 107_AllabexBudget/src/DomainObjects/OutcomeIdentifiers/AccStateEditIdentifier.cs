using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The state of a budget account opened in a document: the account's link, and the code of the
    /// document it is opened from (FilterData.DocCode).
    /// </summary>
    [Serializable]
    public class AccStateEditIdentifier : DocumentEditIdentifier
    {
    }
}
