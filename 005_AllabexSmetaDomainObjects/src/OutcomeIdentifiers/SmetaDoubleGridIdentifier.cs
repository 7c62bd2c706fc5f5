namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using System;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the double grid identifier.
/// </summary>
[Serializable]
public class SmetaDoubleGridIdentifier : DocumentEditIdentifier
{
    /// <summary>
    /// Table names for the parts of the double grid data.
    /// </summary>
    public const string TABLE_REST = "REST";
    public const string TABLE_ANALIT_TITLE = "ANALIT_TITLE";
    public const string TABLE_ACCOUNT_INFO = "ACCOUNT_INFO";
    public const string TABLE_VISUAL_SCHEMA = "VISUAL_SCHEMA";

    /// <summary>
    /// This Link is an int and hides the inherited Link. Code that reaches the object through the
    /// base type reads the base value, not this one.
    /// </summary>
    public int Link { get; set; }

    public DateTime DateRest { get; set; }

    public int DepLink { get; set; }

    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the document parent edit identifier.
    /// </summary>
    public DocumentEditIdentifier DocumentParentEditIdentifier { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        if (other is not SmetaDoubleGridIdentifier)
        {
            return false;
        }

        // Only the int Link is compared. The date, department, title and base values are ignored.
        return this.Link == (other as SmetaDoubleGridIdentifier).Link;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The fixed ID selects the handler, and the int Link is sent with it.
        result.Add("ID", "ID_SMETA_DBL_GRID");
        result.Add("LINK", this.Link);
        return result;
    }
}
