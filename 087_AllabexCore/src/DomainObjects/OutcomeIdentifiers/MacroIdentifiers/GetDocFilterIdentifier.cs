using System;
using System.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.MacroIdentifiers
{
    /// <summary>
    /// The search of documents (find document): the object whose documents are searched and the
    /// conditions filled in (rows of the search form: name, type, oper, text, as the form loads them).
    /// </summary>
    [Serializable]
    public class GetDocFilterIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public DataTable Conditions { get; set; }
    }
}
