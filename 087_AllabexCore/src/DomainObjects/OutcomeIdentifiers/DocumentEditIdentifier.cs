using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names a record of an object to open for editing: the object code and the record's link (close
    /// code; a negative link is a new record).
    /// </summary>
    [Serializable]
    public class DocumentEditIdentifier : DocumentIdentifier
    {
        public DocumentEditIdentifier()
        {
        }

        public DocumentEditIdentifier(string objectCode, string link)
        {
            ObjectCode = objectCode;
            Link = link;
        }

        public DocumentEditFilterData FilterData { get; set; } = new DocumentEditFilterData();

        /// <summary>
        /// Links of the records the document is opened for (the rows checked in a list).
        /// </summary>
        public System.Collections.Generic.List<string> Links { get; set; }

        /// <summary>
        /// The records' values (their object and link each) the document is opened for.
        /// </summary>
        public System.Collections.Generic.List<string[]> Values { get; set; }

        /// <summary>
        /// Key column of each table of the document, in table order; null when not known.
        /// </summary>
        public string[] KeyFields { get; set; }

        /// <summary>
        /// Names of the tables of the document, in the order the load returns them; null to take the
        /// names from the object's settings.
        /// </summary>
        public string[] TableAliases { get; set; }

        /// <summary>
        /// Close codes of the document's tables, in order.
        /// </summary>
        public string[] TablesCloseCodes { get; set; }

        /// <summary>
        /// Unique close codes of the document's tables, in order.
        /// </summary>
        public string[] TablesCloseCodesUnique { get; set; }

        /// <summary>
        /// Load from the database even when a cached copy is current.
        /// </summary>
        public bool NoCache { get; set; }

        /// <summary>
        /// The document as the client holds it, when it is sent back with the identifier.
        /// </summary>
        public DocumentEditOutcome DocumentEditOutcome { get; set; }

        /// <summary>
        /// The outcome's arguments: the object code as ID and the link as LINK.
        /// </summary>
        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary { { "ID", ObjectCode }, { "LINK", Link } };
        }

        /// <summary>
        /// The same record: same kind of identifier, object code and link.
        /// </summary>
        public override bool Equals(IOutcomeIdentifier other)
        {
            return other is DocumentEditIdentifier identifier && identifier.GetType() == GetType()
                   && string.Equals(ObjectCode, identifier.ObjectCode) && string.Equals(Link, identifier.Link);
        }

        public override bool Equals(object obj)
        {
            return obj is IOutcomeIdentifier identifier && Equals(identifier);
        }

        public override int GetHashCode()
        {
            return (ObjectCode ?? string.Empty).GetHashCode() ^ (Link ?? string.Empty).GetHashCode();
        }
    }
}
