/*
 * Identifier whose attribute dictionary holds the entity id under the single key "IDENTIFIER";
 * derived identifiers inherit this mapping.
 */
using Allabex.Core.Identifiers;
using System;

namespace Allabex.SMEV.DomainObjects.OutcomeIdentifiers
{
    [Serializable]
    public class BaseIdentifier : OutcomeIdentifier
    {
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
        {
            return new ObjectAttributeDictionary { { "IDENTIFIER", id } };
        }
    }
}
