using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Names the object whose settings or form schema are loaded.
    /// </summary>
    [Serializable]
    public class DocumentSchemaIdentifier : IOutcomeIdentifier
    {
        public DocumentSchemaIdentifier()
        {
        }

        public DocumentSchemaIdentifier(string objectCode)
        {
            ObjectCode = objectCode;
        }

        public string ObjectCode { get; set; }

        /// <summary>
        /// Record the form is asked for (its link); null: the form of the object.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// The document form (DocCode) the schema is asked for; no code: the object's own.
        /// </summary>
        public DocumentListFilterData FilterData { get; set; } = new DocumentListFilterData();
    }
}
