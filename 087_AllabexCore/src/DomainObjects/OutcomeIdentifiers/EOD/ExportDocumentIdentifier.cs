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

        /// <summary>
        /// The outcome's arguments; the export itself sends none.
        /// </summary>
        public virtual ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary();
        }

        /// <summary>
        /// The same export: same kind of identifier, title, target, entry point and signature flag.
        /// </summary>
        public virtual bool Equals(IOutcomeIdentifier other)
        {
            return other is ExportDocumentIdentifier identifier && identifier.GetType() == GetType()
                   && string.Equals(Title, identifier.Title) && Target == identifier.Target
                   && EntryPoint == identifier.EntryPoint && ExportEds == identifier.ExportEds;
        }
    }
}
