/*
 * Identifies a full-address request by its integer Link, which GetFullAddressAdapter sends as the
 * LINK parameter.
 */
using System;
using Allabex.Core.Identifiers;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers
{
    [Serializable]
    public class GetFullAddressIdentifier : DocumentIdentifier
    {
        public int Link { get; set; }

        /// <summary>
        /// Equal only to another GetFullAddressIdentifier whose base comparison holds and whose
        /// Link matches.
        /// </summary>
        public override bool Equals(IOutcomeIdentifier other)
        {
            var x = other as GetFullAddressIdentifier;
            if (x == null)
            {
                return false;
            }
            return base.Equals(other) && Link == x.Link;
        }

        public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            var dict = new ObjectAttributeDictionary();
            // Builds a fixed ID entry followed by LINK taken from Link.
            dict.Add("ID", "GET_FULL_ADDRESS");
            dict.Add("LINK",Link);
            return dict;
        }
    }
}
