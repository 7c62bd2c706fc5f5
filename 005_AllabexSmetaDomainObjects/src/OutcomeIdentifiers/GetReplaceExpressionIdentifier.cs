namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for getting replace expression.
/// </summary>
[Serializable]
public class GetReplaceExpressionIdentifier : DocumentIdentifier
{
    /// <summary>
    /// Gets or sets a Code.
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// Gets or sets a expression name.
    /// </summary>
    public string ExprName { get; set; }

    /// <summary>
    /// Gets or sets a expression code.
    /// </summary>
    public string ExprCode { get; set; }

    /// <summary>
    /// Determines whether an outcome connection is equal (by value) to the current.
    /// </summary>
    /// <param name="other">Outcome tunnel object to check equality.</param>
    /// <returns>True, if outcome connections are equal by value, otherwise false.</returns>
    public override bool Equals(IOutcomeIdentifier other)
    {
        // A different type never matches.
        if (other is not GetReplaceExpressionIdentifier)
        {
            return false;
        }

        // Matching uses ExprName. Code and ExprCode are ignored.
        return base.Equals(other) && this.ExprName == (other as GetReplaceExpressionIdentifier).ExprName;
    }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        result.Add("ID", "GET_REPLACE_EXPRESSION");
        // The CODE argument carries ExprName, not the Code property. The Code property is never
        // sent.
        result.Add("CODE", this.ExprName);
        return result;
    }
}
