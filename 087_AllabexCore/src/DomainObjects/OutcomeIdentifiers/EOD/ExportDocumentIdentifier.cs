using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD
{
    /// <summary>
    /// An export of documents: what is exported, where to, from where it was started, whether the
    /// documents' signatures go along, and the route's parameters.
    /// </summary>
    [Serializable]
    public class ExportDocumentIdentifier : IOutcomeIdentifier
    {
        public string Title { get; set; }

        public ExportTarget Target { get; set; }

        public EodEntryPoint EntryPoint { get; set; }

        /// <summary>
        /// The signatures of the documents are exported with them.
        /// </summary>
        public bool ExportEds { get; set; }

        public List<ExportDocumentObject> ExportDocumentObjects { get; set; } = new List<ExportDocumentObject>();

        public SerializableStringDictionary Parameters { get; set; }
    }
}
