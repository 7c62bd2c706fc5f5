namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for finding new code.
/// </summary>
[Serializable]
public class GetNewCodeIdentifier : DocumentIdentifier
{
    /// <summary>
    /// Gets or sets a first link.
    /// </summary>
    public int Link1 { get; set; }

    /// <summary>
    /// Gets or sets a second link.
    /// </summary>
    public int Link2 { get; set; }

    /// <summary>
    /// Gets or sets a third link.
    /// </summary>
    public int Link3 { get; set; }

    /// <summary>
    /// Gets or sets a fourth link.
    /// </summary>
    public int Link4 { get; set; }

    /// <summary>
    /// Gets or sets a fifth link.
    /// </summary>
    public int Link5 { get; set; }

    /// <summary>
    /// Gets or sets a sixth link.
    /// </summary>
    public int Link6 { get; set; }

    /// <summary>
    /// Gets or sets a seventh link.
    /// </summary>
    public int Link7 { get; set; }

    /// <summary>
    /// Gets or sets a 8th link.
    /// </summary>
    public int Link8 { get; set; }

    /// <summary>
    /// Gets or sets a ninth link.
    /// </summary>
    public int Link9 { get; set; }

    /// <summary>
    /// Gets or sets a first code.
    /// </summary>
    public string Code1 { get; set; }

    /// <summary>
    /// Gets or sets a second code.
    /// </summary>
    public string Code2 { get; set; }

    /// <summary>
    /// Gets or sets a third code.
    /// </summary>
    public string Code3 { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A different type never matches.
        if (other is not GetNewCodeIdentifier)
        {
            return false;
        }

        // Only Link1 is compared beyond the base values. Link2 through Link9 and the three codes
        // are ignored, so requests that differ only in those count as equal.
        return base.Equals(other) && this.Link1 == (other as GetNewCodeIdentifier).Link1;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The handler receives just Link1, under LINK. The remaining links and codes are not sent.
        result.Add("ID", "GET_NEW_CODE");
        result.Add("LINK", this.Link1);
        return result;
    }
}
