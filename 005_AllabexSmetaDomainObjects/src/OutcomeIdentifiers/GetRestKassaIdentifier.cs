namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for getting rest kassa.
/// </summary>
[Serializable]
public class GetRestKassaIdentifier : DocumentIdentifier
{
    /// <summary>
    /// Gets or sets a document date.
    /// </summary>
    public DateTime DateDoc { get; set; }

    /// <summary>
    /// Gets or sets a dep account.
    /// </summary>
    public int DepAccount { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A different type never matches.
        if (other is not GetRestKassaIdentifier)
        {
            return false;
        }

        // DateTime equality compares ticks, so two dates on the same day but at different times do
        // not match.
        return base.Equals(other) &&
            this.DateDoc == (other as GetRestKassaIdentifier).DateDoc &&
            this.DepAccount == (other as GetRestKassaIdentifier).DepAccount;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        result.Add("ID", "GET_REST_KASSA");
        // The dep account is sent under LINK. DateDoc is used for matching but is not sent.
        result.Add("LINK", this.DepAccount);
        return result;
    }
}
