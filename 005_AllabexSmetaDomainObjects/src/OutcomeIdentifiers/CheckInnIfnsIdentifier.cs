/*
 * Document outcome identifier that uses the base document equality once the other side is known to
 * be of this type. Its attribute dictionary carries only ID = CHECK_INN and no document values.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [System.SerializableAttribute()]
    public class CheckInnIfnsIdentifier : DocumentIdentifier
    {
        public override bool Equals(IOutcomeIdentifier other)
        {
            if (!(other is CheckInnIfnsIdentifier r))
                return false;

            return base.Equals(other);
        }

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new ObjectAttributeDictionary();
            dict.Add("ID", "CHECK_INN");
            return dict;
        }
    }
}
