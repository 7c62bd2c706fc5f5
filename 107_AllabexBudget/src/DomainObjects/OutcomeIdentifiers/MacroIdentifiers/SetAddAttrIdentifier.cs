using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// Sets an additional attribute (by name) of records of an object to a value.
    /// </summary>
    [Serializable]
    public class SetAddAttrIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public List<string> Links { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
