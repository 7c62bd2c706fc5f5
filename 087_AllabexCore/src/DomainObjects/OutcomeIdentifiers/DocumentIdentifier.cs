using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A document of an object.
    /// </summary>
    [Serializable]
    public class DocumentIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// The outcome's arguments: the object code as ID and the link as LINK.
        /// </summary>
        public virtual ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary { { "ID", ObjectCode }, { "LINK", Link } };
        }

        /// <summary>
        /// The same document: same kind of identifier, object code and link.
        /// </summary>
        public virtual bool Equals(IOutcomeIdentifier other)
        {
            return other is DocumentIdentifier identifier && identifier.GetType() == GetType()
                   && string.Equals(ObjectCode, identifier.ObjectCode) && string.Equals(Link, identifier.Link);
        }
    }
}
