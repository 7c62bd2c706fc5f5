using System;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The operations of the documents of an object.
    /// </summary>
    [Serializable]
    public class OperationTreeIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }
    }
}
