using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The documents whose operation is set automatically, and the rows chosen for it: pairs of the new
    /// operation code and the document's link.
    /// </summary>
    [Serializable]
    public class AutoSetOperationIdentifier : IOutcomeIdentifier
    {
        public List<string[]> CheckedValues { get; set; }
    }
}
