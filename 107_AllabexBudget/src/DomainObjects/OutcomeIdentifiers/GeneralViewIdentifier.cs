using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The general view of the balances: the accounts' balances by the documents of the object (ObjectCode),
    /// or by the documents of every object in the large-data mode (Mode 1).
    /// </summary>
    [Serializable]
    public class GeneralViewIdentifier : DocumentListIdentifier
    {
        public int Mode { get; set; }
    }
}
