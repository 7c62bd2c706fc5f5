namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Identifiers;

using System;
using System.Xml.Serialization;

/// <summary>
/// Represents identifier which used as "Mergable"
/// form 0A0117005
/// </summary>
[Serializable]
[Mergable]
public class SmetaShowListIdentifier : OutcomeIdentifier
{
    /// <summary>
    /// Gets or sets import identifier.
    /// </summary>
    [XmlIgnore]
    public IOutcomeIdentifier ImportIdentifier;

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Every identifier counts as equal, including null and other types. Together with
        // Mergable, this means any request reuses the one form already open.
        return true;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent. ImportIdentifier is excluded from XML serialization.
        return new ObjectAttributeDictionary();
    }
}
