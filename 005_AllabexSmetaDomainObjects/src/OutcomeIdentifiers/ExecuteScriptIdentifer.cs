namespace Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

using Allabex.Core.Identifiers;

/// <summary>
/// Represents the identifier for evaluation script. Form (0А0110184).
/// </summary>
public class ExecuteScriptIdentifer : OutcomeIdentifier
{
    /// <summary>
    /// Gets or sets macro code to execute.
    /// </summary>
    /// <value>Sting code of macro.</value>
    public string Code { get; set; }

    /// <summary>
    /// Converts the contents of the identifier to the outcome arguments attribute-value dictionary format.
    /// </summary>
    /// <param name="id">The common part of the identifier.</param>
    /// <returns>Outcome arguments object.</returns>
    public override ObjectAttributeDictionary ToObjectAttributeDictionary(EntityIdentifier id)
    {
        var result = new ObjectAttributeDictionary();
        // The macro code is passed as it is under SCRIPT_CODE. A null Code is added as a null
        // value.
        result.Add("SCRIPT_CODE", this.Code);
        return result;
    }
}
