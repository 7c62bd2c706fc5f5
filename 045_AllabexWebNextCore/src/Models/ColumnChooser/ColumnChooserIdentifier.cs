using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the columns of an object's list that the column chooser offers. Kept in the web core,
    /// whose column chooser alone uses it.
    /// </summary>
    [Serializable]
    public class ColumnChooserIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }
    }
}
