using System;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The form of a distribution document; in split mode the form of the breakdown of one line.
    /// </summary>
    [Serializable]
    public class DispenseEditSchemaIdentifier : DocumentSchemaIdentifier
    {
        public bool DispenseSplitMode { get; set; }
    }
}
