namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Identifiers;

using System;

/// <summary>
/// Represents base identifier for exports forms.
/// </summary>
[Serializable]
[Mergable]
public class SvodEodIdentifier : OutcomeIdentifier
{
    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // Every identifier counts as equal, including null and other types. Derived classes that
        // do not override this inherit the rule, so any request merges into the open form.
        return true;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        // No arguments are sent.
        return new ObjectAttributeDictionary();
    }
}
